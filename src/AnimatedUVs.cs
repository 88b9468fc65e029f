using UnityEngine;

public class AnimatedUVs : MonoBehaviour
{
    public float scrollSpeed = 0.5f;
    public Renderer rend;

    // Use this for initialization
    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        float offset = Time.time * scrollSpeed;
        // Accessing material makes a per-renderer copy. The offset grows without bound, for
        // example 5 after 10 seconds at speed 0.5.
        rend.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));

    }
}
