using DG.Tweening;
using UnityEngine;

namespace ELVABEX
{
    /// <summary>
    /// An experience bar: its fill is scaled along X to the share of max reached.
    /// </summary>
    public class ExpBarCounter : MonoBehaviour
    {
        /// <summary>
        /// The part of the bar that grows; this object's own transform when unset.
        /// </summary>
        public Transform BarFill;

        public void UpdateBar(int from, int to, int max, float duration)
        {
            var fill = BarFill != null ? BarFill : transform;
            DOTween.Kill(fill);
            fill.localScale = new Vector3(Ratio(from, max), fill.localScale.y, fill.localScale.z);
            fill.DOScaleX(Ratio(to, max), duration);
        }

        private static float Ratio(int value, int max)
        {
            return max > 0 ? Mathf.Clamp01((float)value / max) : 0f;
        }
    }
}
