/*
 * isEmpty is true only for a string whose Length is zero.
 */
namespace com.beltelor.LORVARELLib.Extensions {
  public static class StringExts {
    public static bool isEmpty(this string s) => s.Length == 0;
  }
}
