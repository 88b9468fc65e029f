// Stands in for Unity UI Extensions' HorizontalScrollSnap: keeps the current page; nothing scrolls.
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        private int currentPage;

        public void GoToScreen(int screenIndex)
        {
            currentPage = screenIndex;
        }
    }
}
