/*
 * Three-part version with a chosen separator. asString joins the parts and ToString prefixes "v",
 * so 1, 2, 3 with '-' give "1-2-3" and "v1-2-3"; withSeparator copies the version with a new
 * separator.
 */
namespace com.beltelor.LORVARELLib.Data {
  public struct VersionNumber {
    public readonly ushort major, minor, bugfix;
    public readonly char separator;

    public VersionNumber(ushort major, ushort minor, ushort bugfix, char separator = '.') {
      this.major = major;
      this.minor = minor;
      this.bugfix = bugfix;
      this.separator = separator;
    }

    public VersionNumber withSeparator(char separator) => new VersionNumber(major, minor, bugfix, separator);
    public string asString => $"{major}{separator}{minor}{separator}{bugfix}";
    public override string ToString() => $"v{asString}";
  }
}
