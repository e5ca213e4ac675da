/*
 * Holds ad network settings, consisting only of a MediaBrix configuration object.
 */
namespace com.beltelor.LORVARELGame.Configuration {
  public class AdNetworksCfg {
    public readonly MediaBrixCfg mediabrix;

    public AdNetworksCfg(MediaBrixCfg mediabrix) { this.mediabrix = mediabrix; }
  }
}
