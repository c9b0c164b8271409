// Plain stand-in for the video player plug-in: nothing is decoded; a loaded video "plays" from 0 for
// GetDuration() seconds (10 s unless the host sets duration) and shows a blank texture.
using UnityEngine;

namespace talvirel
{
    public class MPMP : MonoBehaviour
    {
        // Length in seconds every loaded video reports; a host may change it.
        public double duration = 10.0;
        // The path last given to Load.
        public string loadedPath;

        bool loading, playing;
        float loadTime;
        double position;
        Texture2D videoTexture;

        // Starts loading; the video plays from 0 from the next frame.
        public void Load(string path)
        {
            loadedPath = path;
            loading = true;
            playing = false;
            position = 0;
            loadTime = Time.time;
        }

        public bool IsLoading() => loading;
        public bool IsPlaying() => playing;
        public double GetCurrentPosition() => position;
        public double GetDuration() => duration;

        public void Stop()
        {
            loading = false;
            playing = false;
            position = 0;
        }

        public Texture2D GetVideoTexture()
        {
            if (videoTexture == null) videoTexture = new Texture2D(16, 16);
            return videoTexture;
        }

        void Update()
        {
            if (loading)
            {
                if (Time.time == loadTime) return;
                loading = false;
                playing = true;
                position = 0;
                return;
            }
            if (!playing) return;
            position += Time.deltaTime;
            if (position >= duration) { position = duration; playing = false; }
        }
    }

    // A UI element showing a player's picture.
    public class MPMP_ugui_Element : MonoBehaviour
    {
        public MPMP player;
    }
}
