/*
 * Observable extensions: filter relays values passing the predicate into a new Subject; the
 * GameObject overload calls the handler only while tiedTo converts to true, without unsubscribing.
 */
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Reactive {
  public static class Observable {
    public static IObservable<A> filter<A>(this IObservable<A> o, Fn<A, bool> predicate) {
      var filtered = new Subject<A>();
      o.subscribe(a => { if (predicate(a)) filtered.push(a); });
      return filtered;
    }

    public static ISubscription subscribe<A>(this IObservable<A> o, GameObject tiedTo, Act<A> onEvent) =>
      o.subscribe(a => { if (tiedTo) onEvent(a); });
  }
}
