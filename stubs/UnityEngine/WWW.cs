// Stand-in for the engine's WWW and WWWForm: a real HTTP request; WWW_HOST (host:port) redirects it, over plain HTTP.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW
    {
        /// <summary>
        /// Each request gives up after ten seconds and reports the timeout's exception message as
        /// its error, a limit that Unity's WWW does not set itself.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        static List<Task> tasks = new List<Task>();

        Task task;
        string body = "";
        string failure;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            task = Send(url, form);
            tasks.RemoveAll(t => t.IsCompleted);
            tasks.Add(task);
        }

        /// <summary>Host: waits in real time, playing no frame, until every request has its answer;
        /// false when one has none after maxSeconds.</summary>
        public static bool WaitForAnswers(float maxSeconds) { return Task.WaitAll(tasks.ToArray(), TimeSpan.FromSeconds(maxSeconds)); }

        public bool isDone { get { return task.IsCompleted; } }
        public string text { get { return task.IsCompleted ? body : ""; } }
        public string error { get { return task.IsCompleted ? failure : null; } }

        async Task Send(string url, WWWForm form)
        {
            try
            {
                var uri = new UriBuilder(url);
                string host = Environment.GetEnvironmentVariable("WWW_HOST");
                if (!string.IsNullOrEmpty(host))
                {
                    var target = new Uri("http://" + host);
                    uri.Scheme = target.Scheme;
                    uri.Host = target.Host;
                    uri.Port = target.Port;
                }
                HttpResponseMessage response = form == null
                    ? await client.GetAsync(uri.Uri).ConfigureAwait(false)
                    : await client.PostAsync(uri.Uri, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                using (response)
                {
                    string answer = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (response.IsSuccessStatusCode) body = answer;
                    else failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }
    }
}
