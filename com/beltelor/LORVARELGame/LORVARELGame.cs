/*
 * Global reactive flags for ad network logging and test mode, both false initially.
 */
using com.beltelor.LORVARELLib.Reactive;

namespace com.beltelor.LORVARELGame {
  public static class LORVARELGame {
    public static readonly RxRef<bool> adNetworkLogging = RxRef.a(false);
    public static readonly RxRef<bool> adNetworkTestMode = RxRef.a(false);
  }
}
