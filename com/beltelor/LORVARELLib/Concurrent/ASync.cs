/*
 * Runs actions on Unity's main thread and exposes app pause and quit as streams. The main thread
 * id and the helper GameObject are set up when the class is first touched, so that first touch
 * must happen on the main thread. OnMainThread runs an action at once when called on that thread
 * and queues it otherwise.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Concurrent {
  public static class ASync {
    static readonly int mainThread = Thread.CurrentThread.ManagedThreadId;
    static readonly ConcurrentQueue<Action> mainThreadActions = new ConcurrentQueue<Action>();
    static readonly Subject<bool> _onAppPause = new Subject<bool>();
    static readonly Subject<Unit> _onAppQuit = new Subject<Unit>();

    public static Reactive.IObservable<bool> onAppPause => _onAppPause;
    public static Reactive.IObservable<Unit> onAppQuit => _onAppQuit;

    public static readonly ASyncHelperBehaviour behaviour =
      new GameObject("ASync Helper").AddComponent<ASyncHelperBehaviour>();

    public static void OnMainThread(Action action) {
      if (Thread.CurrentThread.ManagedThreadId == mainThread) action();
      else mainThreadActions.Enqueue(action);
    }

    public class ASyncHelperBehaviour : MonoBehaviour, IMB_Update {
      public void Update() {
        while (mainThreadActions.TryDequeue(out var action)) action();
      }

      /// <summary>
      /// Forwards Unity's pause callback with its flag, and the quit callback as a Unit, to the
      /// streams above.
      /// </summary>
      public void OnApplicationPause(bool paused) => _onAppPause.push(paused);
      public void OnApplicationQuit() => _onAppQuit.push(F.unit);
    }
  }
}
