using System.Collections.Generic;
using Pixelplacement;
using UnityEngine;

namespace ELVABEX
{
    /// <summary>
    /// Switches the battle's virtual cameras: one per hero, named after the hero, a zoom camera for
    /// attack mode, and the pan target that the RTS camera follows.
    /// </summary>
    public class VirtualCameraManager : Singleton<VirtualCameraManager>
    {
        public GameObject PanningObj;
        public GameObject ZoomCamera;
        public List<GameObject> HeroCameras;

        /// <summary>
        /// Only the camera with the given name stays on.
        /// </summary>
        public void SwitchCamera(string cameraName, Transform target = null)
        {
            foreach (var heroCamera in HeroCameras)
            {
                if (heroCamera != null)
                {
                    heroCamera.SetActive(heroCamera.name == cameraName);
                }
            }
        }

        public void ZoomIn()
        {
            if (ZoomCamera != null)
            {
                ZoomCamera.SetActive(true);
            }
        }

        public void ZoomOut()
        {
            if (ZoomCamera != null)
            {
                ZoomCamera.SetActive(false);
            }
        }

        public void ShakeCamera()
        {
            Singleton<GuiController>.Instance.ShakeCameraByExplosion();
        }
    }
}
