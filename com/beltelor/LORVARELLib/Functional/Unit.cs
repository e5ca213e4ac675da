/*
 * Empty value type carrying no information; it prints as "()".
 */
namespace com.beltelor.LORVARELLib.Functional {
  public struct Unit {
    public static readonly Unit instance = new Unit();
    public override string ToString() => "()";
  }
}
