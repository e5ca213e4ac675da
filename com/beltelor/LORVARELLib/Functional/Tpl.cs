/*
 * Immutable pair whose ToString shows both parts, for example "(a, 1)".
 */
namespace com.beltelor.LORVARELLib.Functional {
  public struct Tpl<A, B> {
    public readonly A _1;
    public readonly B _2;

    public Tpl(A _1, B _2) {
      this._1 = _1;
      this._2 = _2;
    }

    public override string ToString() => $"({_1}, {_2})";
  }
}
