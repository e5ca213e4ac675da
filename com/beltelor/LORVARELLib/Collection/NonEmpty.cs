/*
 * The constructor of NonEmpty is internal, so outside code obtains one through toNonEmpty, which
 * returns Some for a list with at least one element and None for an empty list.
 */
using System.Collections.Immutable;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Collection {
  public struct NonEmpty<A> {
    public readonly A a;

    internal NonEmpty(A a) { this.a = a; }
  }

  public static class NonEmpty {
    public static Option<NonEmpty<ImmutableList<A>>> toNonEmpty<A>(this ImmutableList<A> list) =>
      list.IsEmpty ? F.none<NonEmpty<ImmutableList<A>>>() : new NonEmpty<ImmutableList<A>>(list).some();
  }
}
