// Engine stand-in: resets the statics of the time-based parts, GUI, resources and prefs for the Host.
namespace UnityEngine
{
    internal static class PartsState
    {
        internal static void Reset()
        {
            PlayerPrefs.DeleteAll();
            Resources.Clear();
            GUI.Clear();
            AudioListener.volume = 1f;
            RenderTexture.active = null;
        }

        // Before each frame's OnGUI: forget last frame's GUI draws.
        internal static void BeginFrame() => GUI.Clear();
    }
}
