/*
 * Easy Save 2 handler for UI Text that stores only layout and style settings: alignment, both
 * overflow modes, font style and hideFlags. It does not store the text string. The one-argument
 * Read gets or creates a Text and fills it through the two-argument overload.
 */
using UnityEngine.UI;

public class ES2UserType_UnityEngineUIText : ES2Type
{   
    public override void Write(object obj, ES2Writer writer)
    {
        Text text = (Text)obj;
        writer.Write(text.alignment);
        writer.Write(text.horizontalOverflow);
        writer.Write(text.verticalOverflow);
        writer.Write(text.fontStyle);
        writer.Write(text.hideFlags);
    }

    public override object Read(ES2Reader reader)
	{
        Text text = GetOrCreate<Text>();
        Read(reader, text);
        return text;
    }

    public override void Read(ES2Reader reader, object c)
    {
        Text text =(Text)c;
        // Fields must be read in exactly the order Write emits them, because the stream has no
        // field tags.
        text.alignment = reader.Read<UnityEngine.TextAnchor>();
		text.horizontalOverflow = reader.Read<UnityEngine.HorizontalWrapMode>();
		text.verticalOverflow = reader.Read<UnityEngine.VerticalWrapMode>();
		text.fontStyle = reader.Read<UnityEngine.FontStyle>();
		text.hideFlags = reader.Read<UnityEngine.HideFlags>();
    }

    public ES2UserType_UnityEngineUIText() : base(typeof(Text)) { }
}
