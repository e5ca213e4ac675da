/*
 * timeFormat turns 3725 seconds into "1:02:05" with hours and "62:05" without, padding seconds and
 * minutes to two digits.
 */
namespace Assets.Code.Screens {
  public class LevelFinishedScreenAdvanced : LevelFinishedScreenBase {
    public class Init {
      public static string timeFormat(int seconds, bool withHours) =>
        withHours
          ? $"{seconds / 3600}:{seconds / 60 % 60:00}:{seconds % 60:00}"
          : $"{seconds / 60}:{seconds % 60:00}";
    }
  }
}
