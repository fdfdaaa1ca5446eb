// Stand-in for the Unity engine's WWW and WWWForm: a real HTTP POST of the form fields
// (application/x-www-form-urlencoded). The request is made at construction and waited for there,
// so the WWW is done when a coroutine yields it; error holds the failure text, as Unity gives it.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }

        public override bool keepWaiting { get { return !isDone; } }

        public WWW(string url, WWWForm form)
        {
            text = "";
            try {
                var request = new HttpRequestMessage(HttpMethod.Post, url) {
                    Content = new FormUrlEncodedContent(form.Fields)
                };
                using (var response = _client.Send(request)) {
                    using (var reader = new System.IO.StreamReader(response.Content.ReadAsStream())) {
                        text = reader.ReadToEnd();
                    }
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            } catch (Exception e) {
                error = e.Message;
            }
            isDone = true;
        }
    }
}
