/*
 * Path string wrapper; "/" joins with a slash, so "Assets" / "X" gives "Assets/X".
 */
namespace com.beltelor.LORVARELLib.Data {
  public struct PathStr {
    public readonly string path;

    public PathStr(string path) { this.path = path; }

    public static PathStr operator /(PathStr p, string s) => new PathStr($"{p.path}/{s}");
    public override string ToString() => path;
  }
}
