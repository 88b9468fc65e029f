/*
 * Sets the global AudioListener volume to the value passed in.
 */
using UnityEngine;

public class LUI_Volume : MonoBehaviour
{
    public void VolumeControl(float volumeControl)
    {
        AudioListener.volume = volumeControl;
    }
}
