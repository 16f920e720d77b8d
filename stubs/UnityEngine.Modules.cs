// A plain stand-in for Unity's UI, scene loading and ads service.
using System;

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
    public class Image : Component { public float fillAmount; }
    public class Button : Component { public bool interactable = true; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Action<int> loader;

        public static void LoadScene(int index)
        {
            Engine.Clear();
            loader(index);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions { public Action<ShowResult> resultCallback; }

    public static class Advertisement
    {
        public static ShowResult result = ShowResult.Finished;
        /// <summary>
        /// Always true here, whereas Unity Ads reports whether the placement is loaded.
        /// </summary>
        public static bool IsReady(string placement) => true;
        public static void Show() => Debug.Log("Ad shown");

        public static void Show(string placement, ShowOptions options)
        {
            Debug.Log("Ad shown: " + placement);
            options.resultCallback(result);
        }
    }
}
