/*
 * Logs the outcome of a WWW request. A coroutine on ASync's helper object waits a frame at a time
 * until the request is done, then logs the error or, on success, the response text, tagged with
 * the prefix.
 */
using System.Collections;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Logger;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Extensions {
  public static class WWWExts {
    public static void trackWWWSend(this WWW www, string prefix, WWWForm form) {
      IEnumerator track() {
        while (!www.isDone) yield return null;
        if (www.error != null) Log.d.error($"{prefix}: POST failed: {www.error}");
        else Log.d.info($"{prefix}: POST done: {www.text}");
      }
      ASync.behaviour.StartCoroutine(track());
    }
  }
}
