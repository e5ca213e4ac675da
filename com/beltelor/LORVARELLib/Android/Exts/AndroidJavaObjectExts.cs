/*
 * csjo is shorthand for CallStatic returning an AndroidJavaObject, passing the arguments through.
 */
using UnityEngine;

namespace com.beltelor.LORVARELLib.Android.Exts {
  public static class AndroidJavaObjectExts {
    public static AndroidJavaObject csjo(this AndroidJavaObject o, string method, params object[] args) =>
      o.CallStatic<AndroidJavaObject>(method, args);
  }
}
