// Engine stand-in: SceneManager, Scene and LoadSceneMode; scenes are builders registered with Host.Scene.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };

        // Loads at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            if (Host.HasScene(sceneName)) Host.pendingLoad = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new SceneLoadOperation { scene = sceneName };
            if (Host.HasScene(sceneName)) Host.loads.Add(op);
            return op;
        }

        // The stand-in keeps one scene at a time: the next load replaces it.
        public static bool UnloadScene(Scene scene) => true;

        internal static void Loaded(string name)
        {
            if (sceneLoaded == null) return;
            foreach (Action<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
                Host.Guard(() => h(new Scene { name = name }, LoadSceneMode.Single));
        }
        internal static void Clear() => sceneLoaded = null;
    }
}
