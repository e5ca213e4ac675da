/*
 * Nullary and unary delegates that return a value, covariant in their result.
 */
namespace com.beltelor.LORVARELLib.Functional {
  public delegate A Fn<out A>();
  public delegate B Fn<in A, out B>(A a);
}
