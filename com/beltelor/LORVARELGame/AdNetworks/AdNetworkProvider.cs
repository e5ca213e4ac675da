/*
 * Turns ad network configuration into per-network sets of ad functions. A Factory holds the
 * platforms it supports and three functions. init turns InitData into optional network data, while
 * interstitial and rewarded each build an AdFns from that data. create yields None when the
 * running platform is not listed or init yields None; otherwise it wraps both AdFns together with
 * the network in a Fns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.beltelor.LORVARELGame.Configuration;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace com.beltelor.LORVARELGame.AdNetworks {
  public static class AdNetworkProvider {
    public struct InitData {
      public readonly AdNetworksCfg cfg;

      public InitData(AdNetworksCfg cfg) { this.cfg = cfg; }
    }

    public class Fns {
      public readonly AdNetwork network;
      public readonly AdFns<Act<AdEventsReport>> interstitial;
      public readonly AdFns<Fn<Future<bool>>> rewarded;

      public Fns(AdNetwork network, AdFns<Act<AdEventsReport>> interstitial, AdFns<Fn<Future<bool>>> rewarded) {
        this.network = network;
        this.interstitial = interstitial;
        this.rewarded = rewarded;
      }
    }

    public interface IFactory {
      AdNetwork network { get; }
      Option<Fns> create(InitData data);
    }

    public class Factory<Data> : IFactory {
      public AdNetwork network { get; }
      readonly RuntimePlatform[] platforms;
      readonly Func<InitData, Option<Data>> init;
      readonly Func<Data, AdFns<Act<AdEventsReport>>> interstitial;
      readonly Func<Data, AdFns<Fn<Future<bool>>>> rewarded;

      public Factory(
        AdNetwork network, IEnumerable<RuntimePlatform> platforms, Func<InitData, Option<Data>> init,
        object banner, Func<Data, AdFns<Act<AdEventsReport>>> interstitial, Func<Data, AdFns<Fn<Future<bool>>>> rewarded, object offerwall
      ) {
        this.network = network;
        // Copied once into an array, so each create call checks membership without enumerating the
        // caller's sequence again.
        this.platforms = platforms.ToArray();
        this.init = init;
        this.interstitial = interstitial;
        this.rewarded = rewarded;
      }

      /// <summary>
      /// The platform check comes first, so init runs only on listed platforms, and it runs again
      /// on every such create call.
      /// </summary>
      public Option<Fns> create(InitData data) =>
        platforms.Contains(Application.platform)
          ? init(data).map(d => new Fns(network, interstitial(d), rewarded(d)))
          : F.none<Fns>();
    }
  }
}
