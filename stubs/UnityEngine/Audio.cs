// Engine stand-in: AudioSource, AudioClip and AudioListener; nothing is heard, only timing is kept.
using System;
using System.Text;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? samples / (float)frequency : 0f;

        /// <summary>
        /// The stream flag is ignored and the clip holds no sample data, only its counts; Unity's
        /// Create gives a clip whose samples can be read and written.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };

        // A clip with the length given by a WAV file's header; null when the bytes are no WAV.
        internal static AudioClip FromWav(string name, byte[] b)
        {
            if (b == null || b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE")
                return null;
            int ch = 0, rate = 0, bits = 0;
            for (int p = 12; p + 8 <= b.Length;)
            {
                string id = Encoding.ASCII.GetString(b, p, 4);
                int size = BitConverter.ToInt32(b, p + 4);
                if (id == "fmt " && p + 24 <= b.Length)
                {
                    ch = BitConverter.ToInt16(b, p + 10); rate = BitConverter.ToInt32(b, p + 12); bits = BitConverter.ToInt16(b, p + 22);
                }
                else if (id == "data" && ch > 0 && bits > 0)
                {
                    size = Math.Min(size < 0 ? int.MaxValue : size, b.Length - p - 8);
                    return Create(name, size / (ch * bits / 8), ch, rate, false);
                }
                if (size < 0) break;
                p += 8 + size + (size & 1);
            }
            return null;
        }
    }

    // isPlaying from Play until the clip's length has passed (a looping source keeps playing).
    public class AudioSource : Behaviour, IEngineTick
    {
        public AudioClip clip;
        public bool mute, loop;
        bool playing;
        float position;

        public bool isPlaying => playing;

        public void Play() { playing = clip != null; position = 0f; }
        public void Pause() => playing = false;
        public void Stop() { playing = false; position = 0f; }

        void IEngineTick.EngineTick(float dt)
        {
            if (!playing) return;
            if (clip == null) { Stop(); return; }
            position += dt;
            if (position < clip.length) return;
            if (loop && clip.length > 0) position %= clip.length;
            else Stop();
        }
    }

    public class AudioListener : Behaviour
    {
        /// <summary>
        /// The value is only stored here, since nothing is heard, whereas Unity scales all audio
        /// output by it.
        /// </summary>
        public static float volume { get; set; } = 1f;
    }
}
