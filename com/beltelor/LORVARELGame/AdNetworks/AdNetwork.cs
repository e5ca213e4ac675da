/*
 * Byte enum of ad networks; MediaBrix is the only member and is zero.
 */
namespace com.beltelor.LORVARELGame.AdNetworks {
  public enum AdNetwork : byte { MediaBrix }
}
