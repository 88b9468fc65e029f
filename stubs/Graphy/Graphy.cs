// Stands in for Tayx Graphy (the FPS/stats overlay): its manager and singleton base; nothing is shown.
using UnityEngine;

namespace Tayx.Graphy.Utils
{
    public class G_Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance
        {
            get { return FindObjectOfType<T>(); }
        }
    }
}

namespace Tayx.Graphy
{
    public class GraphyManager : Utils.G_Singleton<GraphyManager>
    {
        public enum ModuleState
        {
            FULL,
            OFF
        }

        public ModuleState FpsModuleState = ModuleState.FULL;
    }
}
