/*
 * Bundles one ad format's operations for a network: a load action, a show value of the generic
 * type Show, a stream of cache results, and an optional check of whether an ad is available now.
 * The constructor only stores them.
 */
using System;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELGame.AdNetworks {
  public class AdFns<Show> {
    public readonly AdNetwork network;
    public readonly Action load;
    public readonly Show show;
    public readonly LORVARELLib.Reactive.IObservable<CacheResult> cacheResult;
    public readonly Option<CheckIfHasAdNow> hasAdNow;

    public AdFns(
      AdNetwork network, Action load, Show show,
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
