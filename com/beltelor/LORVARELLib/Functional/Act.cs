/*
 * Single-argument void delegate, contravariant in its argument.
 */
namespace com.beltelor.LORVARELLib.Functional {
  public delegate void Act<in A>(A a);
}
