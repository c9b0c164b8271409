// Engine stand-in: WWW, UnityWebRequest/DownloadHandler (real requests; file:// read from disk) and a
// logging stand-in for AndroidJavaClass/AndroidJavaObject.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    static class WebFetch
    {
        // Bytes of a file:// or http(s) address; throws on any failure.
        internal static async Task<byte[]> Get(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) throw new ArgumentException("Invalid URL: " + url);
            if (uri.IsFile) return File.ReadAllBytes(uri.LocalPath);
            // A client per request: it takes the proxy in force now (HttpClient.DefaultProxy), not the first one.
            using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
            using var resp = await client.GetAsync(uri).ConfigureAwait(false);
            return await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        }
    }

    // Finished on construction: isDone is true; error is set when the address could not be read.
    public class WWW
    {
        public string url { get; }
        public byte[] bytes { get; }
        public string error { get; }
        public bool isDone => true;

        public WWW(string url)
        {
            this.url = url;
            try { bytes = WebFetch.Get(url).GetAwaiter().GetResult(); }
            catch (Exception e) { error = e.Message; }
        }

        // A clip with the length of the WAV bytes.
        public AudioClip GetAudioClipCompressed() =>
            AudioClip.FromWav(Path.GetFileNameWithoutExtension(url), bytes) ?? AudioClip.Create("", 0, 1, 44100, false);
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] bytes;
        public string text => bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes);
    }

    public class UnityWebRequest
    {
        public string url { get; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public string error { get; private set; }
        public bool isError => error != null;
        public bool isDone => task != null && task.IsCompleted;
        Task task;

        public UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string url) => new UnityWebRequest(url);

        // Starts the request; the operation is done when it has finished (at once for file:// or a bad address).
        public AsyncOperation Send()
        {
            task = Run();
            return new Operation(this);
        }

        async Task Run()
        {
            try { downloadHandler.bytes = await WebFetch.Get(url).ConfigureAwait(false); }
            catch (Exception e) { error = e.Message; }
        }

        class Operation : AsyncOperation
        {
            readonly UnityWebRequest request;
            public Operation(UnityWebRequest r) { request = r; }
            public override bool isDone => request.isDone;
            public override float progress => request.isDone ? 1f : 0f;
        }
    }
}

namespace UnityEngine
{
    // No device: every call is logged; object-returning calls give a new stand-in, strings the
    // member's name, other values their default.
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("AndroidJavaObject " + className + "(" + string.Join(", ", args) + ")");
        }

        T Result<T>(string member, object[] args)
        {
            Debug.Log("Android " + className + "." + member + "(" + string.Join(", ", args ?? new object[0]) + ")");
            if (typeof(T) == typeof(string)) return (T)(object)member;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + member);
            return default;
        }

        public void Call(string methodName, params object[] args) => Result<object>(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Result<T>(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Result<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => Result<T>(fieldName, null);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
