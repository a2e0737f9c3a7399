// Stand-in for the Unity engine: SceneManager, Scene and Application.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return new Scene { name = EngineHost.ActiveScene, buildIndex = EngineHost.SceneIndex(EngineHost.ActiveScene) }; }
        public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { EngineHost.RequestScene(EngineHost.SceneName(sceneBuildIndex)); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineHost.RequestScene(sceneName); }
        internal static void RaiseLoaded(string name, int index) { sceneLoaded?.Invoke(new Scene { name = name, buildIndex = index }, LoadSceneMode.Single); }
    }
}

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer, LinuxPlayer }

    public static partial class Application
    {
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string loadedLevelName { get { return EngineHost.ActiveScene; } }
        public static int loadedLevel { get { return EngineHost.SceneIndex(EngineHost.ActiveScene); } }
        public static void LoadLevel(string name) { EngineHost.RequestScene(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.RequestScene(name); }
        public static void Quit() { Debug.Log("Application.Quit"); EngineHost.QuitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }
}
