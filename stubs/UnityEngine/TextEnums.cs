// Stand-in for UnityEngine: the text layout enums (FontStyle, TextAnchor, HorizontalWrapMode, VerticalWrapMode); src/ only stores their values.
namespace UnityEngine
{
    public enum FontStyle
    {
    }

    public enum TextAnchor
    {
    }

    public enum HorizontalWrapMode
    {
    }

    public enum VerticalWrapMode
    {
    }
}
