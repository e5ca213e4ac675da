/*
 * Two IAdsEnabledWhen cases, Never and IfNotPurchased, whose string form is their class name.
 */
namespace com.beltelor.LORVARELGame.Configuration {
  public static class AdsEnabledWhen {
    public class Never : IAdsEnabledWhen {
      public override string ToString() => nameof(Never);
    }
    public class IfNotPurchased : IAdsEnabledWhen {
      public override string ToString() => nameof(IfNotPurchased);
    }
  }
}
