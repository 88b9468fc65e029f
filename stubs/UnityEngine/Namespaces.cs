// Stand-in for UnityEngine.Rendering (shadow resolution, render pipeline events), UnityEngine.PostProcessing
// (the post-processing component) and the namespaces that src/ names only in a using.
using System;

namespace UnityEngine.Rendering
{
    public enum LightShadowResolution
    {
        FromQualitySettings = -1,
        VeryHigh = 3
    }

    public struct ScriptableRenderContext
    {
    }

    // Nothing renders, so the event is never raised.
    public static class RenderPipelineManager
    {
        public static event Action<ScriptableRenderContext, Camera> beginCameraRendering;
    }
}

namespace UnityEngine.PostProcessing
{
    public sealed class PostProcessingBehaviour : MonoBehaviour
    {
    }
}

// Each namespace needs one type to exist; these are internal so no public name is added.
namespace UnityEngine.AI { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Video { internal static class NamespacePlaceholder { } }
namespace UnityEngine.PlayerLoop { internal static class NamespacePlaceholder { } }
namespace UnityEngine.GlobalIllumination { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Serialization { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Rendering.Universal { internal static class NamespacePlaceholder { } }
namespace UnityEngine.Rendering.PostProcessing { internal static class NamespacePlaceholder { } }
