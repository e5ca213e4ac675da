/*
 * Event source contract: subscribe registers a handler and returns a subscription handle.
 */
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Reactive {
  public interface IObservable<out A> {
    ISubscription subscribe(Act<A> onEvent);
  }
}
