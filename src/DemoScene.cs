/*
 * Wires two buttons that set the main camera's local X rotation to 45 or 90 degrees and keep its Y
 * and Z angles.
 */
using UnityEngine;
using UnityEngine.UI;
public class DemoScene : MonoBehaviour
{
    public Button btn45;
    public Button btn90;

    // Start is called before the first frame update
    void Start()
    {
        // The camera transform is read once at Start, and both buttons act on that transform from
        // then on.
        Transform camT = GuiController.Instance.MainCamera.transform;

        btn45.onClick.AddListener(() => SetXRotation(camT, 45f));
        btn90.onClick.AddListener(() => SetXRotation(camT, 90f));
    }

    void SetXRotation(Transform t, float angle)
    {
        t.localEulerAngles = new Vector3(angle, t.localEulerAngles.y, t.localEulerAngles.z);
    }
}
