/*
 * Protected static helpers for ad network providers. They supply an info-level logging callback, a
 * wrapper that puts data into Some, and two shortcuts that construct interstitial and rewarded
 * AdFns with their type arguments already filled in.
 */
using System;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;

namespace com.beltelor.LORVARELGame.AdNetworks {
  public abstract class AdNetworkProviderHelpers {
    /// <summary>
    /// Logs network, event name and value; for example, MediaBrix, "loaded" and true give
    /// "MediaBrix loaded: True".
    /// </summary>
    protected static Act<A> loggerAct<A>(AdNetwork network, string evtName) =>
      a => Log.d.info($"{network} {evtName}: {a}");

    protected static Option<D> createData<D>(D data) => data.some();

    protected static AdFns<Act<AdEventsReport>> interstitialFns(
      AdNetwork network, Action load, Act<AdEventsReport> show,
      LORVARELLib.Reactive.IObservable<CacheResult> cacheResult, Option<CheckIfHasAdNow> hasAdNow
    ) => new AdFns<Act<AdEventsReport>>(network, load, show, cacheResult, hasAdNow);

    protected static AdFns<Fn<Future<bool>>> rewardedFns(
      AdNetwork network, Action load, Fn<Future<bool>> show,
      LORVARELLib.Reactive.IObservable<CacheResult> cacheResult, Option<CheckIfHasAdNow> hasAdNow
    ) => new AdFns<Fn<Future<bool>>>(network, load, show, cacheResult, hasAdNow);
  }
}
