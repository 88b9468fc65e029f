/*
 * Marks units inside a fall-off trigger volume and stops the camera from following them. On start
 * it hides and locks each enemy listed in Enemies, skipping null entries. Entering the trigger
 * sets IsWithinFallOff on a non-Player object's MyUnit and clears the SmoothFollow target on the
 * main camera. Leaving clears the flag again.
 */
using MEC;
using Pixelplacement;
using UnityEngine;

namespace ELVABEX
{
    public class UnitFallOffTrigger : MonoBehaviour
    {
        GameObject unit;
        Transform target;
        SmoothFollow smoothFollow;
        private float doorOpenWaitTime = 3f;
        /// <summary>
        /// Listed enemies stay hidden and unmovable; nothing in this class activates them again.
        /// </summary>
        public MyUnit[] Enemies;

        private bool isTriggered = false;
        
        ShoulderCamera ShoulderCam;

        private void Start()
        {
            if(Enemies == null) return;
            if(Enemies.Length == 0) return;

            foreach (var enemy in Enemies)
            {
                if(enemy == null) continue;
                enemy.gameObject.SetActive(false);
                enemy.IsMovable = false;
            }            
        }

        void OnTriggerEnter(Collider other)
        {
            isTriggered = true;

            unit = other.gameObject;
            ShoulderCam = other.gameObject.GetComponentInChildren<ShoulderCamera>();            

            // Player-tagged objects never get the flag, but they still clear the camera target
            // below.
            if (other.gameObject.tag != "Player")
            {
                var myUnit = unit.GetComponent<MyUnit>();
                if (myUnit != null)
                {
                    myUnit.IsWithinFallOff = true;
                }
            }

            smoothFollow = GuiController.Instance.MainCamera.GetComponent<SmoothFollow>();

            if (smoothFollow == null)
            {
                return;
            }
            // With no target, SmoothFollow.LateUpdate returns at once, so the camera stays put.
            // Exiting the trigger does not restore the target.
            smoothFollow.Target = null;
        }

        void OnTriggerExit(Collider other)
        {
            unit = other.gameObject;
            ShoulderCam = other.gameObject.GetComponentInChildren<ShoulderCamera>();

            if (other.gameObject.tag != "Player")
            {
                var myUnit = unit.GetComponent<MyUnit>();
                if (myUnit != null)
                {
                    myUnit.IsWithinFallOff = false;
                }
            }
        }
    }
}
