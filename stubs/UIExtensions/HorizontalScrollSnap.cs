// Stands in for Unity UI Extensions' HorizontalScrollSnap: nothing scrolls.
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public void GoToScreen(int screenIndex)
        {
        }
    }
}
