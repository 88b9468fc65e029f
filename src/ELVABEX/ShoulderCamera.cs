/*
 * An over-the-shoulder camera on a child of a Unit. Turning it on disables the main and UI cameras
 * and enables this one. Turning it off waits 0.5 s and flies this camera for 3 s toward the
 * position SmoothFollow gives for the unit, while Update keeps it aimed at the unit. It then hands
 * its pose to the main camera, returns to its saved pose and re-enables the main and UI cameras.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace ELVABEX
{
    public class ShoulderCamera : MonoBehaviour
    {
        private Camera mainCamera;
        private Camera shoulderCamera;
        private Unit unit;
        private Camera uiCamera;
        private float flyCameraTime = 3f;
        private bool doFlyCamer;
        private Vector3 orginalPos;
        private Quaternion orginalRot;

        // Start is called before the first frame update
        void Start()
        {
            mainCamera = GuiController.Instance.MainCamera;
            shoulderCamera = GetComponent<Camera>();
            // It starts disabled so the main camera renders until TurnOnShoulderCamera.
            shoulderCamera.enabled = false;
            unit = GetComponentInParent<Unit>();
            uiCamera = GuiController.Instance.UICamera;
        }

        public void TurnOnShoulderCamera()
        {
            if (unit == null)
            {
                Debug.Log("target unit is not set for shoulder camera");
                return;
            }

            if (shoulderCamera == null)
                return;

            if (mainCamera == null)
                return;

            if (uiCamera == null)
            {
                Debug.Log("ShoulderCamera->TurnOnShoulderCamera: uiCamera is null");
                return;
            }

            // Cameras are only swapped after every reference check passes.
            mainCamera.enabled = false;
            uiCamera.enabled = false;
            shoulderCamera.enabled = true;
        }

        public void TurnOffShoulderCamera()
        {
            StartCoroutine("SwitchMainCamera");
        }

        private IEnumerator SwitchMainCamera()
        {
            if (mainCamera == null)
                yield return null;

            var smoothFollow = FindObjectOfType<SmoothFollow>();
            var newCamPos = smoothFollow.FetchNewCameraPosition(unit.gameObject.transform, mainCamera.transform);
            // The starting pose is saved so the camera is put back in its shoulder framing for the
            // next use.
            orginalPos = transform.position;
            orginalRot = transform.rotation;
            yield return new WaitForSeconds(0.5f);
            doFlyCamer = true;
            shoulderCamera.transform.DOMove(newCamPos, flyCameraTime).OnComplete(() =>
            {
                // The main camera takes the pose where the flight ended, so the switch back has no
                // visible jump.
                mainCamera.transform.position = shoulderCamera.transform.position;
                mainCamera.transform.rotation = shoulderCamera.transform.rotation;
                shoulderCamera.transform.position = orginalPos;
                shoulderCamera.transform.rotation = orginalRot;
                shoulderCamera.enabled = false;
                mainCamera.enabled = true;
                uiCamera.enabled = true;
                doFlyCamer = false;
            });
        }

        private void Update()
        {
            // LookAt runs only during the flight, keeping the unit in view while the camera moves.
            if (!doFlyCamer)
                return;

            transform.LookAt(unit.transform);
        }
    }
}
