// Stand-in for Unity's SceneManager: scenes are built by the builders the host registered under
// their names; unloading a scene destroys its objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name;

        public bool isLoaded { get { return SceneManager.loaded.Contains(name); } }
    }

    public static class SceneManager
    {
        /// <summary>Loaded scenes, oldest first; the first is the active scene.</summary>
        internal static readonly List<string> loaded = new List<string>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static Scene GetSceneByName(string name)
        {
            return new Scene { name = name };
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded.");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (string scene in loaded.ToArray())
                    Host.UnloadScene(scene);
            }
            loaded.Add(sceneName);
            Host.Build(sceneName, builders[sceneName]);
        }
    }
}
