// Stand-in for the Unity engine: scenes. There are no scene files: the host registers a builder
// under each scene's name, and a load runs it at the end of the frame.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// At the end of the frame every object of the scene is destroyed, then the scene's builder
        /// runs.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            PlayerLoop.pendingScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = PlayerLoop.activeScene };
        }

        /// <summary>
        /// The stand-in's own: registers the builder of the scene of that name.
        /// </summary>
        public static void Register(string sceneName, Action builder)
        {
            PlayerLoop.sceneBuilders[sceneName] = builder;
        }
    }
}
