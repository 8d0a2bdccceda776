// Stand-in for Unity's UnityEngine.WWW and WWWForm (engine not available here): real HTTP through HttpClient, sent only to the local base address named by GAME_WEB_BASE.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    public class WWW : IEngineAwaitable, IDisposable
    {
        // Stand-in only: the environment variable holding the local base address (e.g. http://127.0.0.1:5080).
        public const string BaseVariable = "GAME_WEB_BASE";

        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
        private volatile bool m_done;
        private Task m_fetch = Task.CompletedTask;
        private byte[] m_bytes = Array.Empty<byte>();
        private string m_error;

        public WWW(string url) : this(url, (WWWForm)null) { }

        // With a form: POST, form-urlencoded.
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            string target = MapToLocal(url, out string refusal);
            if (target == null) { Finish(null, refusal); return; }
            m_fetch = Task.Run(() => Fetch(target, form));
        }

        public string url { get; }
        public bool isDone => m_done;
        public float progress => m_done ? 1f : 0f;
        public string error => m_done ? m_error : null;
        public byte[] bytes => m_done ? m_bytes : Array.Empty<byte>();
        public string text => m_done ? Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF') : "";

        // A coroutine waiting on it waits for the reply, so the reply lands on the next simulated
        // frame however fast the frames run.
        bool IEngineAwaitable.IsDoneForEngine { get { m_fetch.Wait(); return m_done; } }

        public void Dispose() => m_cancel.Cancel();

        // http(s)://HOST/PATH becomes BASE/HOST/PATH; without a base nothing leaves the machine.
        private static string MapToLocal(string url, out string refusal)
        {
            refusal = null;
            string baseAddress = Environment.GetEnvironmentVariable(BaseVariable);
            if (string.IsNullOrWhiteSpace(baseAddress)) { refusal = "no network"; return null; }
            if (!Uri.TryCreate((url ?? "").Trim(), UriKind.Absolute, out Uri uri)) { refusal = "malformed URL: " + url; return null; }
            return baseAddress.Trim().TrimEnd('/') + "/" + uri.Host + uri.PathAndQuery;
        }

        private async Task Fetch(string target, WWWForm form)
        {
            try
            {
                using HttpResponseMessage response = form == null
                    ? await s_client.GetAsync(target, m_cancel.Token)
                    : await s_client.PostAsync(target, new FormUrlEncodedContent(form.fields), m_cancel.Token);
                byte[] body = await response.Content.ReadAsByteArrayAsync(m_cancel.Token);
                Finish(body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
            }
            catch (Exception e)
            {
                Finish(null, e is OperationCanceledException && !m_cancel.IsCancellationRequested ? "timed out" : e.Message);
            }
        }

        private void Finish(byte[] body, string error)
        {
            m_bytes = body ?? Array.Empty<byte>();
            m_error = error;
            m_done = true;
        }
    }
}
