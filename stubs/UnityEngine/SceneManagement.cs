// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): a scene is a builder that the
// host registers under the scene's name; loading drops the current scene's objects and runs it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
        internal string m_Scene;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        internal static string s_Active = "";

        // Host side: what the build settings' scene list would hold.
        public static void Register(string name, Action builder)
        {
            s_Builders[name] = builder;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = s_Active };
        }

        // The scene changes at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            EngineLoop.s_Loads.Add(new AsyncOperation { m_Scene = sceneName, progress = 0.9f });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation { m_Scene = sceneName };
            EngineLoop.s_Loads.Add(operation);
            return operation;
        }

        internal static void Load(string sceneName)
        {
            if (!s_Builders.TryGetValue(sceneName, out Action builder))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            EngineLoop.Clear();
            s_Active = sceneName;
            EngineLoop.Build(builder);
        }
    }
}
