// Stand-in for the Unity engine, not Unity's code: the application, scene loading, saved
// preferences (a key=value text file that the host names) and screen capture.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            EngineHost.HasQuit = true;
            if (quitting != null)
                quitting();
        }
    }

    public class AsyncOperation
    {
        internal string sceneName;
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string path;

        internal static void Load(string file)
        {
            path = file;
            values.Clear();
            if (File.Exists(file))
                foreach (string[] pair in File.ReadAllLines(file).Select(l => l.Split('=')).Where(p => p.Length == 2))
                    values[pair[0]] = int.Parse(pair[1]);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>
    /// The renderer is not rebuilt: each capture is a blank one-pixel PNG, the format Unity writes.
    /// </summary>
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg=="));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// A scene is the host's code registered under a name; loading destroys the current scene's
    /// objects and builds the new one at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = EngineHost.sceneName };
        }

        public static void LoadScene(string sceneName)
        {
            EngineHost.RequestLoadNow(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return EngineHost.RequestLoad(sceneName);
        }
    }
}
