// Stand-in for the game engine's web requests: real HTTP, done before the constructor returns, so
// a coroutine that yields one goes on in the next frame. The environment variable GAME_SERVER_URL
// (for example http://127.0.0.1:5080) sends every request to that address instead of its own
// host, path kept; without it a request goes to its own host, which these machines cannot reach.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
    public class WWWForm {
        internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => Fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    public class WWW {
        static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string error { get; }
        public byte[] bytes { get; } = new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public bool isDone => true;

        /// <summary>A GET request.</summary>
        public WWW(string url) : this(url, null) { }

        /// <summary>A POST of the form's fields, or a GET without a form.</summary>
        public WWW(string url, WWWForm form) {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            var uri = new Uri(url);
            if (!string.IsNullOrEmpty(server)) {
                uri = new Uri(new Uri(server), uri.PathAndQuery);
            }
            try {
                HttpResponseMessage response = form == null
                    ? _client.GetAsync(uri).GetAwaiter().GetResult()
                    : _client.PostAsync(uri, new FormUrlEncodedContent(form.Fields)).GetAwaiter().GetResult();
                bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException) {
                error = e.Message;
            }
        }
    }
}
