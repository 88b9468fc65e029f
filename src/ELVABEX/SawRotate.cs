/*
 * Spins the object forever. Each loop adds a further 90° on the local X axis, taking 1/Speed
 * seconds. For example, Speed 10 gives a quarter turn every 0.1 s, and Speed 0 disables the spin.
 */
using UnityEngine;
using DG.Tweening;

namespace ELVABEX
{
    public class SawRotate : MonoBehaviour
    {
        public float Speed = 10f;

        private void Start()
        {
            if (Speed == 0) return;
            Vector3 angle = new Vector3(90f, 0, 0);
            transform.DOLocalRotate(angle, 1 / Speed, RotateMode.Fast).SetLoops(-1, LoopType.Incremental);
        }

        void Update()
        {

        }
    }
}
