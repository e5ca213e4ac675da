/*
 * Delegate answering synchronously whether an ad can be shown right now.
 */
namespace com.beltelor.LORVARELGame.AdNetworks {
  public delegate bool CheckIfHasAdNow();
}
