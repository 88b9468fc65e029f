// Stands in for the slow-motion asset's SlowMotionController: time scale is left as it is.
public static class SlowMotionController
{
    public static void AddSlowMotion(float freezeDuration, float timeScale, float delay)
    {
    }
}
