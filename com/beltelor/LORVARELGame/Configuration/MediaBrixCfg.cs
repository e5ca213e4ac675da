/*
 * Immutable MediaBrix settings: an app id plus one id each for the interstitial and rewarded
 * formats.
 */
namespace com.beltelor.LORVARELGame.Configuration {
  public class MediaBrixCfg {
    public readonly string appId, interstitialId, rewardedId;

    public MediaBrixCfg(string appId, string interstitialId, string rewardedId) {
      this.appId = appId;
      this.interstitialId = interstitialId;
      this.rewardedId = rewardedId;
    }
  }
}
