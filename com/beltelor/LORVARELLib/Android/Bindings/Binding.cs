/*
 * Base for Android bindings; stores the wrapped AndroidJavaObject.
 */
using UnityEngine;

namespace com.beltelor.LORVARELLib.Android.Bindings {
  public abstract class Binding {
    public readonly AndroidJavaObject java;

    protected Binding(AndroidJavaObject java) { this.java = java; }
  }
}
