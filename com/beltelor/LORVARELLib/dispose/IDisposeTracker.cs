/*
 * A disposable that tracks each item passed to track.
 */
using System;

namespace com.beltelor.LORVARELLib.dispose {
  public interface IDisposeTracker<in A> : IDisposable {
    void track(A a);
  }
}
