/*
 * Opens a pit's two doors and starts a scrolling fire-fog texture whenever an object with a MyUnit
 * component enters the trigger.
 */
using DG.Tweening;
using UnityEngine;

namespace ELVABEX
{
    public class TrapPit : MonoBehaviour
    {
        public GameObject RightDoor;
        public GameObject LeftDoor;
        public GameObject fireFogPlan;
        public float LeftDoorRotateLocalAngel;
        public float RightDoorRotateLocalAngel;
       
        public float materialOffsetTime = 50f;
        /// <summary>
        /// Both door rotations take this many seconds.
        /// </summary>
        private float doorOpenWaitTime = 3;
        private void Start()
        {
           
        }
        private void OnTriggerEnter(Collider other)
        {
            if(other== null)
            {
                return;
            }
            if (other.gameObject == null)
            {
                return;
            }
            if (other.gameObject.GetComponent<MyUnit>() == null)
            {
                return;
            }
            if (LeftDoor!= null)
            {               
                // Rotates each door around local Z to its configured angle.
                LeftDoor.transform.DOLocalRotate(new Vector3(0, 0, LeftDoorRotateLocalAngel), doorOpenWaitTime, RotateMode.Fast);
            }
            if (RightDoor != null)
            {               
                RightDoor.transform.DOLocalRotate(new Vector3(0,0, RightDoorRotateLocalAngel), doorOpenWaitTime, RotateMode.Fast);
            }
            if( fireFogPlan!= null)
            {
                Renderer renderer = fireFogPlan.GetComponent<Renderer>();
                if (renderer == null)
                {
                    return;
                }
                // Offsets the texture to (1, 0) over materialOffsetTime seconds and repeats
                // forever (-1 loops); reading material gives this renderer its own material
                // instance.
                renderer.material.DOOffset(new Vector2(1f, 0f), materialOffsetTime).SetLoops(-1); ;
            }
        }
    }
}
