/*
 * Glides the main camera toward the unit in Target instead of snapping to it. Each LateUpdate that
 * has a target and a main camera computes a spot beside the target with FetchNewCameraPosition. If
 * no move is already running, it starts a half-second DOTween move of the camera. When that tween
 * finishes, a MEC coroutine waits resetUpdateWaitTime, caches the target's MyUnit and clears the
 * tween handle, so the next LateUpdate may start a new move. Setting Target to null keeps any new
 * move from starting.
 */
using System.Collections.Generic;
using DG.Tweening;
using MEC;
using UnityEngine;

namespace ELVABEX
{
    public class SmoothFollow : MonoBehaviour
    {
        // The target we are following
        [SerializeField] private Transform _target;
        public Transform Target
        {
            get => _target;
            set => _target = value;
        }

        private Transform tempTarget;
        private MyUnit tempUnit;

        private bool doFlyCamera = false;

        /// <summary>
        /// Handle of the camera tween in flight. While it is non-null LateUpdate starts no new
        /// move, and only ResetUpdate sets it back to null.
        /// </summary>
        private Tweener t;

        // The distance in the x-z plane to the target
        [SerializeField]
        public float distance = 10.0f;

        [SerializeField]
        private float rotationDamping;

        [SerializeField]
        private float heightDamping;

        [SerializeField]
        public float height = 5.0f;

        /// <summary>
        /// Pause in seconds after a tween completes before another one may start, so the camera
        /// rests briefly at each stop.
        /// </summary>
        private float resetUpdateWaitTime = 0.3f;
        private float movementDamping = 1;

        void Start()
        {
        }

        void GetBackToUpdateMode()
        {
            Timing.RunCoroutine(ResetUpdate());
        }

        /// <summary>
        /// Runs from the tween's OnComplete. The tempUnit it stores is what LateUpdate checks to
        /// hold the camera still while that same unit stands idle.
        /// </summary>
        IEnumerator<float> ResetUpdate()
        {
            yield return Timing.WaitForSeconds(resetUpdateWaitTime);
            this.tempTarget = this.transform;
            if (this.Target != null)
            {
                this.tempUnit = this.Target.GetComponent<MyUnit>();
            }
            else
            {
                this.tempUnit = null;
            }
            this.doFlyCamera = false;

            this.t = null;
        }

        void LateUpdate()
        {
            if (!Target)
            {
                return;
            }
            if (GuiController.Instance.MainCamera == null)
            {
                return;
            }
            if (this.tempUnit != this.Target)
            {
                // If the target's MyUnit is the one cached after the last tween and that unit is
                // not moving, nothing is done. A moving unit, or any other unit, makes the camera
                // follow.
                if (this.Target != null && this.tempUnit != null && this.Target.GetComponent<MyUnit>() == this.tempUnit.GetComponent<MyUnit>())
                {
                    if (!this.Target.GetComponent<MyUnit>().isMoving)
                        return;
                }

                // Tween to next position
                doFlyCamera = true;
                Vector3 newPos = this.FetchNewCameraPosition(this.Target);

                // Only one tween runs at a time. Positions computed while a move runs are dropped,
                // and the camera catches up on the first frame after ResetUpdate clears t.
                if (this.t == null)
                {
                    t=GuiController.Instance.MainCamera.transform.DOMove(newPos, 0.5f, false);
                    t.OnComplete(() =>
                     {
                         GetBackToUpdateMode();
                     });
                }


            }
        }

        /// <summary>
        /// Places the camera distance units along world +X from the target and keeps the camera's
        /// present height. When an RTSCamera exists, x and z are clamped into its bounds. The
        /// target's rotation plays no part, because the yaw used is always 0.
        /// </summary>
        public Vector3 FetchNewCameraPosition(Transform target, Transform mainCam)
        {
            Transform tempCamTransform = mainCam;
            Vector3 targetRot = target.eulerAngles;
            Vector3 targetPos = target.position;
            float targetHeight = this.height;

            float targetRotationY = 0;
            float cameraHeight = tempCamTransform.position.y;

            Quaternion currentRotation = Quaternion.Euler(0, targetRotationY, 0);

            Vector3 newCameraPosition = new Vector3(0, 0, 0);

            newCameraPosition = target.position;
            // With zero yaw the rotation is identity and Vector3.left is (-1,0,0), so subtracting
            // it times distance adds distance to x. A target at (3,0,7) with distance 10 gives
            // (13,0,7) before the height is replaced.
            newCameraPosition -= currentRotation * Vector3.left * this.distance;
            // Set the height of the camera
            newCameraPosition = new Vector3(newCameraPosition.x, cameraHeight, newCameraPosition.z);
            // Without an RTSCamera in the scene the position is returned unclamped.
            RTSCamera rTSCamera = FindObjectOfType<RTSCamera>();
            if (rTSCamera != null)
            {
                newCameraPosition.x = Mathf.Clamp(newCameraPosition.x, rTSCamera.MinX, rTSCamera.MaxX);
                newCameraPosition.z = Mathf.Clamp(newCameraPosition.z, rTSCamera.MinZ, rTSCamera.MaxZ);
            }
            return newCameraPosition;
        }

        /// <summary>
        /// Measures against the main camera held by GuiController. LateUpdate checks that this
        /// camera is set before calling.
        /// </summary>
        public Vector3 FetchNewCameraPosition(Transform target)
        {
            return this.FetchNewCameraPosition(target, GuiController.Instance.MainCamera.transform);
        }
    }
}
