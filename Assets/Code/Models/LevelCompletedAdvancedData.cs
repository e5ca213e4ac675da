/*
 * Immutable summary of a finished level: backflip and frontflip counts plus a perfect-run flag,
 * with a ToString that names all three values.
 */
namespace Assets.Code.Models {
  public struct LevelCompletedAdvancedData {
    public readonly int backflips, frontflips;
    public readonly bool perfectRun;

    public LevelCompletedAdvancedData(int backflips, int frontflips, bool perfectRun) {
      this.backflips = backflips;
      this.frontflips = frontflips;
      this.perfectRun = perfectRun;
    }

    public override string ToString() =>
      $"{nameof(LevelCompletedAdvancedData)}(backflips: {backflips}, frontflips: {frontflips}, perfectRun: {perfectRun})";
  }
}
