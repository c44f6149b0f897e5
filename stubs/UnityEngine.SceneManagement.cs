// Stand-in for Unity's scene loading (UnityEngine.SceneManagement). Loading a scene destroys every
// object but those kept with DontDestroyOnLoad, makes it the active scene and raises sceneLoaded,
// on which the host builds the scene's objects.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name) { this.name = name; }

        public string name { get; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        static Scene active = new Scene("");

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName)
        {
            Engine.Unload();
            active = new Scene(sceneName);
            Debug.Log("Scene loaded: " + sceneName);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Clear()
        {
            active = new Scene("");
            sceneLoaded = null;
        }
    }
}
