// Stand-in for Unity's UI, audio and scene modules: only what the project calls.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class Text : Behaviour
    {
        public string text;
        public Color color = new Color(1, 1, 1);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static int loaded;

        /// <summary>
        /// Switches the active scene at once; Unity completes LoadScene at frame end.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => loaded = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = loaded };
    }
}
