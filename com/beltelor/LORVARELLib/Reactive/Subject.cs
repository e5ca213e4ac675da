/*
 * Multicast event source: push calls the listed handlers in subscription order; finish drops them
 * and refuses new ones.
 */
using System.Collections.Generic;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Reactive {
  public class Subject<A> : IObserver<A>, IObservable<A> {
    readonly List<Act<A>> subscribers = new List<Act<A>>();
    bool finished;

    public ISubscription subscribe(Act<A> onEvent) {
      if (!finished) subscribers.Add(onEvent);
      return new Subscription(() => subscribers.Remove(onEvent));
    }

    public void push(A value) {
      // Loops over a copy so a handler may subscribe or unsubscribe during a push.
      foreach (var s in subscribers.ToArray()) s(value);
    }

    public void finish() {
      finished = true;
      subscribers.Clear();
    }
  }
}
