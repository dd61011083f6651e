/*
 * Easy Save type handler for AudioClip, registered under key 25. Write stores a field count byte,
 * then the name, sample count, channel count, frequency and sample array. Read reads them back in
 * that same order and rebuilds the clip from them.
 */
using UnityEngine;
using System.ComponentModel;

[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class ES2_AudioClip : ES2Type
{
	public ES2_AudioClip() : base(typeof(AudioClip)){key = 25;}

	public override void Write(object data, ES2Writer writer)
	{
		AudioClip audioClip = (AudioClip)data;
        // The Read loop uses this count to know how many fields follow.
        writer.writer.Write((byte)5); // Field size.
        // Creating float array containing all audio clip channels and samples data.
        float[] samples = new float[audioClip.samples * audioClip.channels];
        audioClip.GetData(samples, 0);
        writer.writer.Write(audioClip.name); // Name.
        writer.writer.Write(audioClip.samples); // Samples.
        writer.writer.Write(audioClip.channels); // Channels.
        writer.writer.Write(audioClip.frequency); // Frequency.
        writer.Write(samples); // Samples data array.
	}
	
	public override object Read(ES2Reader reader)
	{
        AudioClip audioClip = null;
        string name = string.Empty;
        int samples = 0;
        int channels = 0;
        int frequency = 0;
        // Fields are read by index in write order, and case 4 depends on the four values read
        // before it.
        int size = reader.reader.ReadByte();
        for (int i = 0; i < size; ++i)
        {
            switch (i)
            {
                case 0:
                    name = reader.reader.ReadString();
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
                    // The clip is created non-streamed, then filled from the saved samples.
                    audioClip = AudioClip.Create(name, samples, channels, frequency, false);
                    audioClip.SetData(reader.ReadArray<float>(new ES2_float()), 0);
                    break;
                // Any index past 4 returns the clip built so far.
                default:
                    return audioClip;
            }
        }
        
        return audioClip;
	}
}
