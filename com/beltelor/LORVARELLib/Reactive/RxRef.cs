/*
 * Settable observable value: a change is pushed to subscribers through a private Subject, while an
 * assignment equal by the default comparer pushes nothing.
 */
using System.Collections.Generic;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Reactive {
  public static class RxRef {
    public static RxRef<A> a<A>(A value) => new RxRef<A>(value);
  }

  public class RxRef<A> : IRxRef<A> {
    readonly Subject<A> changes = new Subject<A>();
    A _value;

    public RxRef(A value) { _value = value; }

    public A value {
      get => _value;
      set {
        if (EqualityComparer<A>.Default.Equals(_value, value)) return;
        _value = value;
        changes.push(value);
      }
    }

    /// <summary>
    /// Only later changes reach the handler; the current value is not replayed on subscribe.
    /// </summary>
    public ISubscription subscribe(Act<A> onEvent) => changes.subscribe(onEvent);

    public override string ToString() => $"RxRef({_value})";
  }
}
