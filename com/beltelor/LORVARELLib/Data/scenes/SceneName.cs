/*
 * Scene name wrapper whose ToString returns the bare name.
 */
namespace com.beltelor.LORVARELLib.Data.scenes {
  public struct SceneName {
    public readonly string name;

    public SceneName(string name) { this.name = name; }

    public override string ToString() => name;
  }
}
