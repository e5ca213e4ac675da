/*
 * Functional shortcuts for unit, None, Some, null-to-None opt, empty arrays, pairs and lazy
 * values. some wraps even a null reference, so some(null) is Some while opt(null) is None.
 */
namespace com.beltelor.LORVARELLib.Functional {
  public static class F {
    public static Unit unit => Unit.instance;
    public static Option<A> none<A>() => Option<A>.None;
    public static Option<A> some<A>(this A a) => new Option<A>(a);
    public static Option<A> opt<A>(this A a) where A : class => a == null ? Option<A>.None : new Option<A>(a);
    public static A[] emptyArray<A>() => new A[0];
    public static Tpl<A, B> t<A, B>(A a, B b) => new Tpl<A, B>(a, b);
    public static LazyVal<A> lazy<A>(Fn<A> compute) => new LazyValImpl<A>(compute);
  }
}
