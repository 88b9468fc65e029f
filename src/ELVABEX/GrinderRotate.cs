/*
 * Spins the object forever about its local Y axis with DOTween. Each 90-degree step takes 1/Speed
 * seconds, about 0.14 s at Speed 7, and Speed 0 starts no tween.
 */
using DG.Tweening;
using Pixelplacement;
using UnityEngine;

namespace ELVABEX
{
    public class GrinderRotate : MonoBehaviour
    {
        public float Speed = 7f;

        // Start is called before the first frame update
        void Start()
        {
            if(Speed == 0f)
            {
                return;
            }
            var rotVector = new Vector3(0f, 90f, 0f);
            transform.DOLocalRotate(rotVector, 1 / Speed, RotateMode.Fast).SetLoops(-1, LoopType.Incremental);
        }
    }
}
