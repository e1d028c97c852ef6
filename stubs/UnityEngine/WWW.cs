// Stand-in for the engine's web requests and saved preferences: WWW does real HTTP with HttpClient
// (which honours http_proxy), PlayerPrefs keeps its values in PlayerPrefs.txt in the working folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine {

    public class WWWForm {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW {
        public string text;
        // null on success, "<code> <reason>\r" on an HTTP error status, else the failure's message
        public string error;
        byte[] bytes;
        volatile bool done;

        public WWW(string url) : this(url, null) {
        }

        public WWW(string url, WWWForm form) {
            fetch(url, form);
        }

        public bool isDone { get { return done; } }

        /// <summary>
        /// Holds the raw downloaded bytes, where Unity gives a decoded image.
        /// </summary>
        public Texture2D textureNonReadable { get { return new Texture2D { bytes = bytes }; } }

        async void fetch(string url, WWWForm form) {
            try {
                using (HttpClient client = new HttpClient()) {
                    HttpResponseMessage response = form == null
                        ? await client.GetAsync(url)
                        : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    bytes = await response.Content.ReadAsByteArrayAsync();
                    text = Encoding.UTF8.GetString(bytes);
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase + "\r";
                }
            } catch (Exception e) {
                error = e.Message;
            }
            done = true;
        }
    }

    public static class PlayerPrefs {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> all() {
            if (prefs == null)
                prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(kv => kv[0], kv => kv[1]) : new Dictionary<string, string>();
            return prefs;
        }

        public static string GetString(string key, string defaultValue = "") {
            return all().TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value) {
            all()[key] = value;
            // Writes the file on every set, unlike Unity, which saves on quit or on
            // PlayerPrefs.Save.
            File.WriteAllLines(file, prefs.Select(kv => kv.Key + "\t" + kv.Value));
        }
    }
}
