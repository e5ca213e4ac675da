/*
 * Pairs a world name with a level number. An explicit cast drops the world, and ToString prints,
 * for example, "A Level 3".
 */
namespace Assets.Code.Models {
  public struct LevelId {
    public readonly string world;
    public readonly LevelNumber level;

    public LevelId(string world, LevelNumber level) {
      this.world = world;
      this.level = level;
    }

    public static explicit operator LevelNumber(LevelId id) => id.level;
    public override string ToString() => $"{world} {level}";
  }
}
