// Stand-in for UnityEngine.Camera (CameraType is in Rendering.cs). Nothing is rendered.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public delegate void CameraCallback(Camera cam);

        public static CameraCallback onPreCull;

        public CameraType cameraType { get; set; } = CameraType.Game;

        public float orthographicSize { get; set; } = 5f;

        // No projection here: the ray goes straight down (-y) from high above the world point (x, ?, y) of the
        // screen position, so a host that sets Input.mousePosition to (worldX, worldZ) points at what lies there.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(new Vector3(pos.x, 10000f, pos.y), new Vector3(0f, -1f, 0f));
        }
    }
}
