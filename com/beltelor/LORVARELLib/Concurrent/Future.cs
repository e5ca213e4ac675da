/*
 * Single-assignment future. async creates one, passes its promise to the body synchronously, and
 * then returns it. onComplete runs the listener at once if a value exists and stores it otherwise.
 * The first tryComplete sets the value and runs and clears the stored listeners; later attempts
 * return false, while complete throws instead.
 */
using System;
using System.Collections.Generic;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Concurrent {
  public class Future<A> {
    readonly List<Act<A>> listeners = new List<Act<A>>();
    public Option<A> value { get; private set; }

    Future() { }

    public static Future<A> async(Act<Promise<A>> body) {
      var future = new Future<A>();
      body(new FuturePromise(future));
      return future;
    }

    public void onComplete(Act<A> listener) {
      foreach (var a in value) {
        listener(a);
        // Option yields at most one value, so this return skips storing a listener that has
        // already run.
        return;
      }
      listeners.Add(listener);
    }

    class FuturePromise : Promise<A> {
      readonly Future<A> future;

      public FuturePromise(Future<A> future) { this.future = future; }

      public void complete(A a) {
        if (!tryComplete(a)) throw new InvalidOperationException($"Promise is already completed with {future.value}, can't complete with {a}");
      }

      public bool tryComplete(A a) {
        if (future.value.isSome) return false;
        future.value = a.some();
        foreach (var listener in future.listeners) listener(a);
        // Clearing releases listeners that are never called again, since the value cannot change.
        future.listeners.Clear();
        return true;
      }
    }
  }
}
