// Stand-in for the Unity engine: scenes, which the host builds in code instead of loading files.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal static Scene active;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
        public static Scene GetActiveScene() => active;

        internal static void Loaded() => sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        internal static void Reset() => sceneLoaded = null;
    }
}
