// Stand-in for the MediaBrix Java SDK class com.mediabrix.android.api.MediabrixAPI and for Unity's
// com.unity3d.player.UnityPlayer, reached through the Java bridge. No ads are served: each call
// answers the listener with what the SDK reports when an ad is there.
using UnityEngine;

namespace com.mediabrix.android.api {
  public class MediabrixAPI {
    static readonly MediabrixAPI instance = new MediabrixAPI();
    public static bool debug;
    public string baseUrl, appId;
    public bool paused, destroyed;
    public AndroidJavaProxy listener;

    public static void setDebug(bool enabled) => debug = enabled;
    public static MediabrixAPI getInstance() => instance;

    public void initialize(object context, string baseUrl, string appId, AndroidJavaProxy listener) {
      (this.baseUrl, this.appId, this.listener) = (baseUrl, appId, listener);
      listener.Invoke("onStarted", new object[] { "started" });
    }

    public void load(object context, string zone, object extras) => listener.Invoke("onAdReady", new object[] { zone });

    public void show(object context, string zone) {
      foreach (var evt in new[] { "onAdShown", "onAdRewardConfirmation", "onAdClosed" })
        listener.Invoke(evt, new object[] { zone });
    }

    public void onPause(object context) => paused = true;
    public void onResume(object context) => paused = false;
    public void onDestroy(object context) => destroyed = true;
  }
}

namespace com.unity3d.player {
  public class UnityPlayer {
    /// <summary>
    /// The real Unity player class holds the running Android activity here; this stub holds a bare
    /// object.
    /// </summary>
    public static readonly object currentActivity = new object();
  }
}
