// Stand-in for the engine's UI, scene and ad service parts: each prints what a person would see change.
using System;

namespace UnityEngine.UI {

    public class Text : Component {
        string value;
        public string text { get { return value; } set { this.value = value; show("text", value); } }
    }

    public class Image : Component {
        public Color color;
    }

    public class RawImage : Component {
        Texture value;
        public Texture texture { get { return value; } set { this.value = value; show("texture", value.ToString()); } }

        // there is no renderer to size
        public void SetNativeSize() {
        }
    }

    public class Slider : Component {
        float amount;
        public float value { get { return amount; } set { amount = value; show("value", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); } }
    }
}

namespace UnityEngine.SceneManagement {

    public static class SceneManager {
        // ends the current scene's objects and has the host build the scene of this name
        public static void LoadScene(string sceneName) {
            Engine.load(sceneName);
        }
    }
}

namespace UnityEngine.Advertisements {

    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    // the ad service: always ready, and reports the result the host holds here
    public static class Advertisement {
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady() {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions) {
            showOptions.resultCallback(result);
        }
    }
}
