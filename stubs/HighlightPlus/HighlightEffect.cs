// Stands in for Highlight Plus's HighlightEffect: outline and glow settings held; nothing is drawn.
using UnityEngine;

namespace HighlightPlus
{
    public class HighlightEffect : MonoBehaviour
    {
        public bool highlighted;
        public float outline;
        public Color outlineColor;
        public float outlineWidth;
        public float glow;
        public Color glowHQColor;
        public float glowWidth;

        public void UpdateMaterialProperties(bool forceNow = false)
        {
        }
    }
}
