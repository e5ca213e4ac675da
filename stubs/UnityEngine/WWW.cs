// Stand-in for Unity's WWW and WWWForm: the form is really posted over HTTP.
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine {
  public class WWWForm {
    internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
    public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
  }

  public class WWW {
    static readonly HttpClient client = new HttpClient();
    public string error { get; private set; }
    public string text { get; private set; }
    public bool isDone { get; private set; }

    public WWW(string url, WWWForm form) { post(url, form); }

    async void post(string url, WWWForm form) {
      try {
        var response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
        text = await response.Content.ReadAsStringAsync();
        if (!response.IsSuccessStatusCode) error = $"{(int) response.StatusCode} {response.ReasonPhrase}";
      }
      catch (HttpRequestException e) { error = e.Message; }
      isDone = true;
    }
  }
}
