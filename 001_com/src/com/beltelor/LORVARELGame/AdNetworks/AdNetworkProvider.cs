using System;
using System.Collections.Generic;
using System.Linq;
using com.beltelor.LORVARELGame.Configuration;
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
      public readonly InterstitialFns interstitial;
      public readonly RewardedFns rewarded;

      public Fns(AdNetwork network, InterstitialFns interstitial, RewardedFns rewarded) {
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
      readonly Func<Data, InterstitialFns> interstitial;
      readonly Func<Data, RewardedFns> rewarded;

      public Factory(
        AdNetwork network, IEnumerable<RuntimePlatform> platforms, Func<InitData, Option<Data>> init,
        object banner, Func<Data, InterstitialFns> interstitial, Func<Data, RewardedFns> rewarded, object offerwall
      ) {
        this.network = network;
        this.platforms = platforms.ToArray();
        this.init = init;
        this.interstitial = interstitial;
        this.rewarded = rewarded;
      }

      public Option<Fns> create(InitData data) =>
        platforms.Contains(Application.platform)
          ? init(data).map(d => new Fns(network, interstitial(d), rewarded(d)))
          : F.none<Fns>();
    }
  }
}
