/*
 * find returns the first element that matches the predicate as Some and stops there, or None when
 * no element matches or the sequence is empty.
 */
using System.Collections.Generic;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Extensions {
  public static class IEnumerableExts {
    public static Option<A> find<A>(this IEnumerable<A> enumerable, Fn<A, bool> predicate) {
      foreach (var a in enumerable) if (predicate(a)) return a.some();
      return F.none<A>();
    }
  }
}
