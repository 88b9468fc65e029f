using UnityEngine;

public class ApplyingSlowMotion : MonoBehaviour
{/// <summary>
/// desiredFreezeDuration is real time duration that SLowmotion effect will occur.  
//Slpw Motion applies when triggered and local and returns to normal when FreezeDuration has lapsed matching the real world duration  
/// </summary>
    public string identifier = "";
    public float delay = 1f;
    public float desiredFreezeDuration = 5f;
    public float desiredTimeScale = 0.5f;
    public float desiredEndTimeScale = 1.0f;
    public System.Action callback;
   


    void Start()
    {
        // Queues the effect as soon as this object starts, passing delay through to
        // SlowMotionController.
        SlowMotionController.AddSlowMotion(desiredFreezeDuration, desiredTimeScale, delay);
    }

}
