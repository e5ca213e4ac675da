/*
 * LazyValImpl computes its value on the first read of strict, then drops the function, so every
 * later read returns the stored result, even null.
 */
namespace com.beltelor.LORVARELLib.Functional {
  public interface LazyVal<out A> {
    A strict { get; }
  }

  public class LazyValImpl<A> : LazyVal<A> {
    Fn<A> compute;
    A value;

    public LazyValImpl(Fn<A> compute) { this.compute = compute; }

    public A strict {
      get {
        if (compute != null) {
          value = compute();
          compute = null;
        }
        return value;
      }
    }
  }
}
