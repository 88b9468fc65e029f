/*
 * Lazily resolves one instance of T. The first Instance access searches the scene and, if none is
 * found, creates a GameObject named after T that carries it. Subclasses call CheckInstance to
 * remove any copy that is not the cached one.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
   
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));

                if (instance == null)
                {
                    instance = new GameObject(typeof(T).ToString()).AddComponent<T>();
                }
            }

            return instance;
        }
    }
 

    protected bool CheckInstance()
    {
        if (this == Instance)
            return true;

        // Destroys only this component, not its GameObject.
        Destroy(this);

        return false;
    }
}
