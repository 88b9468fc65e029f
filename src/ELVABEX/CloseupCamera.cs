/*
 * Swaps the view to a close-up camera for three seconds. TurnOnCloseupCamera disables the main and
 * UI cameras taken from GuiController and enables this camera, then at once starts the coroutine
 * that restores them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pixelplacement;
using UnityEngine;

namespace ELVABEX {
  // use the Required Component Attribute to make sure there is a Camera attached
  [RequireComponent(typeof(Camera))]
  public class CloseupCamera : MonoBehaviour {
    private Camera mainCamera;
    private Camera closeupCam;
    private Unit unit;
    private Camera uiCamera;

    void Start() {
      mainCamera = Singleton<GuiController>.Instance.MainCamera;
      closeupCam = GetComponent<Camera>();
      // Starts disabled, so it is shown only through TurnOnCloseupCamera.
      closeupCam.enabled = false;
      unit = GetComponentInParent<Unit>();
      uiCamera = Singleton<GuiController>.Instance.UICamera;
    }

    public void TurnOnCloseupCamera() {
      // Any missing reference returns before the cameras change, so the view is never left half
      // switched.
      if (unit == null) {
        Debug.Log("target unit is not set for shoulder camera");
        return;
      }
      if (closeupCam == null) {
        return;
      }
      if (mainCamera == null) {
        return;
      }
      if(uiCamera == null) {
          Debug.Log("CloseupCamera->TurnOnCloseupCamera: uiCamera is null");
          return;
      }
      mainCamera.enabled = false;
      uiCamera.enabled = false;
      closeupCam.enabled = true;

      TurnOffCloseupCamera();
    }

    private void TurnOffCloseupCamera() {
      // Started by name, so renaming SwitchMainCamera breaks this call without a compile error.
      StartCoroutine("SwitchMainCamera");
    }

    IEnumerator SwitchMainCamera() {
      if (mainCamera == null) { yield return null; }
      yield return new WaitForSeconds(3);
      closeupCam.enabled = false;
      mainCamera.enabled = true;
      uiCamera.enabled = true;
    }
  }
}
