// Stand-in for the Unity engine: SceneManager, Scene and Application.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }


    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = EngineHost.ActiveScene, buildIndex = EngineHost.SceneIndex(EngineHost.ActiveScene) }; }
        public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
    }
}

namespace UnityEngine
{

    public static partial class Application
    {
        public static bool isPlaying { get { return true; } }
        public static string loadedLevelName { get { return EngineHost.ActiveScene; } }
        public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.RequestScene(name); }
        public static void Quit() { Debug.Log("Application.Quit"); EngineHost.QuitRequested = true; }
        /// <summary>
        /// Only logs the URL here, where Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }
}
