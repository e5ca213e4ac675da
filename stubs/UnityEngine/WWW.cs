// Stand-in for Unity's WWW and WWWForm: the form is really posted over HTTP. As in Unity, a WWW
// answers only on the main thread, here the thread that made it.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine {
  public class WWWForm {
    internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
    public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
  }

  public class UnityException : Exception {
    public UnityException(string message) : base(message) { }
  }

  public class WWW {
    static readonly HttpClient client = new HttpClient();
    readonly Thread mainThread = Thread.CurrentThread;
    string _error, _text;
    volatile bool _isDone;
    public string error => onMainThread(_error);
    public string text => onMainThread(_text);
    public bool isDone => onMainThread(_isDone);

    T onMainThread<T>(T value, [CallerMemberName] string member = "") =>
      Thread.CurrentThread == mainThread
        ? value : throw new UnityException($"get_{member} can only be called from the main thread.");

    public WWW(string url, WWWForm form) { post(url, form); }

    async void post(string url, WWWForm form) {
      try {
        var response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
        _text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        if (!response.IsSuccessStatusCode) _error = $"{(int) response.StatusCode} {response.ReasonPhrase}";
      }
      catch (HttpRequestException e) { _error = e.Message; }
      _isDone = true;
    }
  }
}
