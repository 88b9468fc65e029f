// Stand-in for UnityEngine: RectTransform, the Transform of UI objects (only its Transform members are used).
namespace UnityEngine
{
    public class RectTransform : Transform
    {
    }
}
