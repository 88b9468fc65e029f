/*
 * Lets the player rotate this object around Target's vertical axis with the Q and E keys. Any
 * rotation turns off the main camera's SmoothFollow component.
 */
using Pixelplacement;
using UnityEngine;

namespace ELVABEX
{
    public class Orbit : MonoBehaviour
    {
        public Transform Target;

        public float turnSpeed = 10f;

        private void Start()
        {
            if (Target == null)
                return;
        }

        private void LateUpdate()
        {
            if (Target == null)
            {
                return;
            }

            // turnSpeed is in degrees per second, scaled by frame time; holding Q and E together
            // cancels out.
            if (Input.GetKey((KeyCode.Q)))
            {
                DisableSmoothFollow();
                transform.RotateAround(Target.position, Vector3.up, turnSpeed * Time.deltaTime);
            }

            if (Input.GetKey((KeyCode.E)))
            {
                DisableSmoothFollow();
                transform.RotateAround(Target.position, -Vector3.up, turnSpeed * Time.deltaTime);
            }
        }

        /// <summary>
        /// SmoothFollow is found by type name; once disabled it is not re-enabled anywhere in this
        /// class.
        /// </summary>
        private void DisableSmoothFollow()
        {
            if (Singleton<GuiController>.Instance.MainCamera == null)
            {
                return;
            }

            if (Singleton<GuiController>.Instance.MainCamera.GetComponent("ELVABEX.SmoothFollow") == null)
            {
                return;
            }

            (Singleton<GuiController>.Instance.MainCamera.GetComponent("ELVABEX.SmoothFollow") as MonoBehaviour).enabled = false;
        }
    }
}
