using UnityEngine;

namespace Map
{
    /// <summary>
    /// A node drawn on the map screen; clicking it chooses its level.
    /// </summary>
    public class MapNode : MonoBehaviour
    {
        public Node Node;

        private void OnMouseDown()
        {
            MapPlayerTracker.Instance.SelectNode(this);
        }
    }
}
