/*
 * Fetches the current Unity activity from UnityPlayer's static currentActivity field and disposes
 * the class handle afterwards. runOnUI invokes the action directly on the calling thread.
 */
using System;
using com.beltelor.LORVARELLib.Android.Bindings.android.app;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Android {
  public static class AndroidActivity {
    public static Activity current {
      get {
        using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
          return new Activity(player.GetStatic<AndroidJavaObject>("currentActivity"));
      }
    }

    public static void runOnUI(Action action) => action();
  }
}
