/*
 * Saves an AudioClip for Easy Save 2 under key 25. The format is a field-count byte, then name,
 * sample count, channel count, frequency, and the interleaved float sample data. Read handles
 * fields by index up to that count. The clip is created only at the fifth field, so shorter data
 * returns null.
 */
using UnityEngine;
using System.ComponentModel;

[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class ES2_AudioClip : ES2Type
{
    public ES2_AudioClip() : base(typeof(AudioClip)) { this.key = 25; }

    public override void Write(object data, ES2Writer writer)
    {
        AudioClip audioClip = (AudioClip)data;
        // A count of 5 tells Read how many of the following fields are present.
        writer.writer.Write((byte)5);

        // The buffer is sized samples × channels because GetData fills interleaved data. For
        // example, 44100 stereo samples need 88200 floats.
        float[] samples = new float[audioClip.samples * audioClip.channels];
        audioClip.GetData(samples, 0);

        writer.writer.Write(audioClip.name);
        writer.writer.Write(audioClip.samples);
        writer.writer.Write(audioClip.channels);
        writer.writer.Write(audioClip.frequency);
        writer.Write(samples);
    }

    public override object Read(ES2Reader reader)
    {
        AudioClip audioClip = null;
        string audioClipName = "";
        int samples = 0;
        int channels = 0;
        int frequency = 0;
        int count = reader.reader.ReadByte();

        for (int i = 0; i < count; i++)
        {
            switch (i)
            {
                case 0:
                    audioClipName = reader.reader.ReadString();
                    break;
                case 1:
                    samples = reader.reader.ReadInt32();
                    break;
                case 2:
                    channels = reader.reader.ReadInt32();
                    break;
                case 3:
                    frequency = reader.reader.ReadInt32();
                    break;
                case 4:                                 
                    // Builds the clip from the fields read before it, as a non-streamed clip, then
                    // loads the sample array.
                    audioClip = AudioClip.Create(audioClipName, samples, channels, frequency, false);
                    audioClip.SetData(reader.ReadArray<float>(new ES2_float()), 0);
                    break;
                // A count above 5 stops at index 5 without reading anything further.
                default:
                    return audioClip;
            }       
        }

        return audioClip;
    }
}
