using UnityEngine;
using Cinemachine;

namespace ELVABEX
{
    public class RTSCamera: MonoBehaviour
    {
        /// <summary>
        /// Panning bounds and speeds are exposed for the inspector; the movement logic itself has
        /// no body here.
        /// </summary>
        public CinemachineVirtualCamera panningObjCam;
        public float panSpeed;
        public float panBoarderThickness;

        public float MinX;
        public float MaxX;
        public float MinZ;
        public float MaxZ;
        public float MinY;
        public float MaxY;

        public float scrollSpeed;

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
           
        }

        /// <summary>
        /// Has no body, so calling it changes nothing.
        /// </summary>
        private void DisableSmoothFollow()
        {

        }
    }
}
