/*
 * Saves a Texture2D under key 17. The format is a field-count byte, the raw pixel bytes with a
 * length prefix, then filter mode, aniso level, wrap mode and mip bias. Read handles fields by
 * index up to the count.
 */
using UnityEngine;

public sealed class ES2_RawTexture2D : ES2Type
{
    public ES2_RawTexture2D() : base(typeof(Texture2D)) { this.key = 17; }

    public override void Write(object data, ES2Writer writer)
    {
        Texture2D image = (Texture2D)data;
        byte[] rawImage = image.GetRawTextureData();
        // Write declares 6, while Read handles indices 0–4 and returns when it reaches index 5.
        writer.writer.Write((byte)6);
        writer.writer.Write(rawImage.Length);
        writer.writer.Write(rawImage);
        // Enums are stored as ints and cast back in Read.
        writer.writer.Write((int)image.filterMode);
        writer.writer.Write(image.anisoLevel);
        writer.writer.Write((int)image.wrapMode);
        writer.writer.Write(image.mipMapBias);
    }

    public override object Read(ES2Reader reader)
    {
        Texture2D image = new Texture2D(0, 0);
        Read(reader, image);
        return image;
    }

    public override void Read(ES2Reader reader, object obj) 
    {
        Texture2D image = (Texture2D)obj;
        int count = reader.reader.ReadByte();
        for (int i = 0; i < count; i++)
        {
            switch (i)
            {
                case 0:
                    // Reads the length prefix first, then that many bytes. Apply uploads the
                    // loaded pixels before the sampling settings are set.
                    image.LoadRawTextureData(reader.reader.ReadBytes(reader.reader.ReadInt32()));
                    image.Apply();
                    break;
                case 1:
                    image.filterMode = (FilterMode)reader.reader.ReadInt32();
                    break;
                case 2:
                    image.anisoLevel = reader.reader.ReadInt32();
                    break;
                case 3:
                    image.wrapMode = (TextureWrapMode)reader.reader.ReadInt32();
                    break;
                case 4:
                    image.mipMapBias = reader.reader.ReadSingle();
                    break;
                default:
                    return;
            }
        }
    }
}
