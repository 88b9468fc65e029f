using UnityEngine;

// We need to add this script to the camera
[RequireComponent(typeof(RTS_Cam.RTS_Camera))]
public class TargetSelector : MonoBehaviour
{
    // Camera reference
    RTS_Cam.RTS_Camera cam;

    // Gameobject's camera
    Camera camera;

    // Target tag
    public string targetsTag1;

    // Target tag 2
    public string targetsTag2;

    // Define our camera set up
    private void Start()
    {
       
        // Get the camera component
        cam = this.gameObject.GetComponent<RTS_Cam.RTS_Camera>();
        // RequireComponent covers only RTS_Camera. The raycast also needs a Camera on this object.
        camera = this.gameObject.GetComponent<Camera>();
    }

    /// <summary>
    /// A click that hits nothing leaves the current target unchanged.
    /// </summary>
    void Update()
    {
        // If we're left clicking
        if (Input.GetMouseButtonDown(0))
        {
            // The Hit point
            RaycastHit hitInfo;

            // We raycast to test our mouse pointer system
            if (Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hitInfo))
            {
                // Test the tags
                if (hitInfo.transform.CompareTag(targetsTag1) || hitInfo.transform.CompareTag(targetsTag2))
                {
                    cam.SetTarget(hitInfo.transform);
                }
                else
                {
                    // Hitting an object that matches neither tag clears the target.
                    cam.ResetTarget();
                }
            }
        }
    }
}
