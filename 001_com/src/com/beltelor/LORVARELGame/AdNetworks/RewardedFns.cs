using System;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELGame.AdNetworks {
  public class RewardedFns {
    public readonly AdNetwork network;
    public readonly Action load;
    public readonly Fn<Future<bool>> show;
    public readonly LORVARELLib.Reactive.IObservable<CacheResult> cacheResult;
    public readonly Option<CheckIfHasAdNow> hasAdNow;

    public RewardedFns(
      AdNetwork network, Action load, Fn<Future<bool>> show,
      LORVARELLib.Reactive.IObservable<CacheResult> cacheResult, Option<CheckIfHasAdNow> hasAdNow
    ) {
      this.network = network;
      this.load = load;
      this.show = show;
      this.cacheResult = cacheResult;
      this.hasAdNow = hasAdNow;
    }
  }
}
