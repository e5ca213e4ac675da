/*
 * Context binding, a Binding over the given Java object.
 */
using UnityEngine;

namespace com.beltelor.LORVARELLib.Android.Bindings.android.content {
  public class Context : Binding {
    public Context(AndroidJavaObject java) : base(java) { }
  }
}
