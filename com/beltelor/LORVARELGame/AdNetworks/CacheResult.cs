/*
 * Byte enum of two cache outcomes, Ad and Fail; Ad is zero.
 */
namespace com.beltelor.LORVARELGame.AdNetworks {
  public enum CacheResult : byte { Ad, Fail }
}
