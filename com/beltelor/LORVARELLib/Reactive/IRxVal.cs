/*
 * An observable that also exposes its current value.
 */
namespace com.beltelor.LORVARELLib.Reactive {
  public interface IRxVal<out A> : IObservable<A> {
    A value { get; }
  }
}
