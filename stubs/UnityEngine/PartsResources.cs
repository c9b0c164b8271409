// Engine stand-in: Resources (host-registered assets, else files in the output's Resources/ folder),
// ResourceRequest, PlayerPrefs (in memory) and Handheld.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        internal static void Register(string path, Object asset) => assets[path] = asset;
        internal static void Clear() => assets.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // Registered assets first, else Resources/<path>.wav (AudioClip) or .png (Texture2D); missing gives null.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!assets.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                string name = Path.GetFileName(path);
                if (File.Exists(file + ".wav")) asset = AudioClip.FromWav(name, File.ReadAllBytes(file + ".wav"));
                else if (File.Exists(file + ".png"))
                {
                    var tex = new Texture2D(1, 1) { name = name };
                    if (tex.LoadImage(File.ReadAllBytes(file + ".png"))) asset = tex;
                }
                if (asset is null) return null;
                assets[path] = asset;
            }
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>
        /// Load finishes before this returns, so the request is already done, unlike Unity's
        /// LoadAsync, which loads in the background and completes on a later frame.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest(Load(path, type));

        /// <summary>
        /// Frees nothing, not even the cached assets, and is done at once, unlike Unity's call,
        /// which unloads assets no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { done = true, prog = 1f };
    }

    // Done at once.
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; }
        internal ResourceRequest(Object asset) { this.asset = asset; done = true; prog = 1f; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void DeleteAll() => values.Clear();
    }

    public enum FullScreenMovieControlMode { CancelOnInput }
    public enum FullScreenMovieScalingMode { Fill }

    public static class Handheld
    {
        // Logged; returns at once as if the movie had ended.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie(" + path + ")");
            return true;
        }
    }
}
