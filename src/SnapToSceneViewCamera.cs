/*
 * Keeps this object at the Scene view camera's position and rotation, in edit mode as well. It
 * hooks both Camera.onPreCull and RenderPipelineManager.beginCameraRendering, and ignores every
 * other camera type.
 */
using UnityEngine;
using UnityEngine.Rendering;

[ExecuteInEditMode]
public class SnapToSceneViewCamera : MonoBehaviour
{
    private void OnEnable()
    {
        Camera.onPreCull += OnCameraPreCull;
        RenderPipelineManager.beginCameraRendering += OnBeginCameraRendering;
    }

    /// <summary>
    /// Removes both handlers, so the object stops following the Scene view camera once disabled or
    /// destroyed.
    /// </summary>
    private void OnDisable()
    {
        Camera.onPreCull -= OnCameraPreCull;
        RenderPipelineManager.beginCameraRendering -= OnBeginCameraRendering;
    }

    private void OnCameraPreCull(Camera cam)
    {
        if (cam.cameraType != CameraType.SceneView)
            return;

        transform.position = cam.transform.position;
        transform.rotation = cam.transform.rotation;
    }

    private void OnBeginCameraRendering(ScriptableRenderContext context, Camera cam)
    {
        OnCameraPreCull(cam);
    }
}
