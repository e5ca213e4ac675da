/*
 * Base for Java interface proxies. invoke reads the current callback only when the queued action
 * runs on the main thread, and it skips the call when that callback is null.
 */
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Android.Ads {
  public abstract class BaseAdListener : AndroidJavaProxy {
    protected BaseAdListener(string javaInterface) : base(javaInterface) { }

    protected static void invoke<A>(Fn<Act<A>> evt, A a) => ASync.OnMainThread(() => evt()?.Invoke(a));
  }
}
