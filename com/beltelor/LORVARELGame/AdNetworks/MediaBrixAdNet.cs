/*
 * Connects the MediaBrix Android SDK to the game's ad network provider, on Android only. The
 * factory's init step starts the SDK through MediabrixAPI.initialize and wraps the returned future
 * in MediabrixSyncAPI, so load and show can be called at once and run either now or after
 * initialization. One MediabrixEventListener receives every Java callback tagged with a zone id.
 * The interstitial and rewarded builders both subscribe to that listener and, where they compare
 * ids, act only on their own zone.
 */
using System;
using com.beltelor.LORVARELLib.Android.Bindings.android.content;
using com.beltelor.LORVARELGame.Configuration;
using com.beltelor.LORVARELLib.Android;
using com.beltelor.LORVARELLib.Android.Ads;
using com.beltelor.LORVARELLib.Android.Bindings;
using com.beltelor.LORVARELLib.Android.Bindings.android.app;
using com.beltelor.LORVARELLib.Android.Exts;
using com.beltelor.LORVARELLib.Components.DebugConsole;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using JetBrains.Annotations;
using com.beltelor.LORVARELLib.Logger;
using UnityEngine;

namespace com.beltelor.LORVARELGame.AdNetworks {
  public interface IMediabrixAPI {
    void load(string zone);
    void show(string target);
  }

  /// <summary>
  /// Lets callers use the SDK before it has started: each call runs now if the future already holds
  /// the API, otherwise it is queued with onComplete and runs once initialization completes.
  /// </summary>
  public class MediabrixSyncAPI : IMediabrixAPI {
    public readonly Future<MediabrixAPI> apiFuture;

    public MediabrixSyncAPI(Future<MediabrixAPI> apiFuture) {
      this.apiFuture = apiFuture;
    }

    public void load(string zone) {
      // The loop body runs only when the future already has a value, and the return after the
      // direct call keeps it from also being scheduled.
      foreach (var api in apiFuture.value) {
        api.load(zone);
        return;
      }
      if (Log.d.isDebug()) Log.d.debug(
        $"Scheduling load for {nameof(MediabrixSyncAPI)} {zone}"
      );
      apiFuture.onComplete(api => {
        if (Log.d.isDebug()) Log.d.debug(
          $"Executing scheduled load for {nameof(MediabrixSyncAPI)} {zone}"
        );
        api.load(zone);
      });
    }

    public void show(string target) {
      foreach (var api in apiFuture.value) {
        api.show(target);
        return;
      }
      if (Log.d.isDebug()) Log.d.debug(
        $"Scheduling show for {nameof(MediabrixSyncAPI)} {target}"
      );
      apiFuture.onComplete(api => {
        if (Log.d.isDebug()) Log.d.debug(
          $"Executing scheduled show for {nameof(MediabrixSyncAPI)} {target}"
        );
        api.show(target);
      });
    }
  }

  public class MediaBrixAdNet : AdNetworkProviderHelpers {
    public const AdNetwork NETWORK = AdNetwork.MediaBrix;

    /// <summary>
    /// State made once by the init step and passed to both ad builders, so they share one API
    /// wrapper and one listener.
    /// </summary>
    private struct FactoryData {
      public readonly MediaBrixCfg cfg;
      public readonly IMediabrixAPI api;
      public readonly MediabrixAdEventListener listener;

      public FactoryData(
        MediaBrixCfg cfg, IMediabrixAPI api, MediabrixAdEventListener listener
      ) {
        this.cfg = cfg;
        this.api = api;
        this.listener = listener;
      }
    }

    /// <summary>
    /// Takes the network id, the Android platform list, an init step that creates the shared data,
    /// and builders for interstitial and rewarded ads; the remaining slots are null.
    /// </summary>
    public static readonly AdNetworkProvider.IFactory factory = 
      new AdNetworkProvider.Factory<FactoryData>(
        NETWORK, new []{RuntimePlatform.Android},
        initData => {
          var cfg = initData.cfg.mediabrix;
          var listener = new MediabrixEventListener();
          // The flag is read once at init, so logging handlers are attached only if it is set at
          // that moment.
          if (LORVARELGame.adNetworkLogging.value) {
            listener.apiInitialized += loggerAct<string>(NETWORK, nameof(MediabrixEventListener.apiInitialized));
            listener.adClicked += loggerAct<string>(NETWORK, nameof(MediabrixEventListener.adClicked));
            listener.adClosed += loggerAct<string>(NETWORK, nameof(MediabrixEventListener.adClosed));
            listener.adReady += loggerAct<string>(NETWORK, nameof(MediabrixEventListener.adReady));
            listener.adRewardConfirmation += loggerAct<string>(NETWORK, nameof(MediabrixEventListener.adRewardConfirmation));
            listener.adShown += loggerAct<string>(NETWORK, nameof(MediabrixEventListener.adShown));
            listener.adUnavailable += loggerAct<string>(NETWORK, nameof(MediabrixEventListener.adUnavailable));
          }
          // Test mode selects the test manifest URL, and a debug log level turns on SDK debug
          // output.
          var api = new MediabrixSyncAPI(
            MediabrixAPI.initialize(
              LORVARELGame.adNetworkTestMode.value, cfg.appId, Log.d.isDebug(), listener
            )
          );

          // Commands are registered each time the debug console is shown.
          DConsole.instance.onShow += dc => {
            var r = dc.registrarFor(NETWORK.ToString());
            registerDConsole(r, "interstitial", api, cfg.interstitialId);
            registerDConsole(r, "rewarded", api, cfg.rewardedId);
          };

          return createData(new FactoryData(cfg, api, listener));
        }, null, data => {
          // Fetch results for this zone feed _cacheResult, while clicked, closed and shown are
          // forwarded for whatever zone id the listener reports.
          var zone = data.cfg.interstitialId;
          var _cacheResult = new Subject<CacheResult>();
          registerAdFetchListener(data.listener, zone, _cacheResult);
          var events = new SingleSubscriberAdEventListeners();
          data.listener.adClicked += _ => events.clicked.push(F.unit);
          data.listener.adClosed += _ => events.closed.push(F.unit);
          data.listener.adShown += _ => events.shown.push(F.unit);
          // The caller's report handlers are subscribed before the SDK is asked to show, so events
          // raised during show reach them.
          return interstitialFns(NETWORK, () => data.api.load(zone), report => {
            events.subscribe(report);
            data.api.show(zone);
          }, _cacheResult, F.none<CheckIfHasAdNow>());
        }, data => {
          var zone = data.cfg.rewardedId;
          var _cacheResult = new Subject<CacheResult>();
          registerAdFetchListener(data.listener, zone, _cacheResult);
          // Holds the promise of the rewarded show in progress. It is cleared on completion, so
          // later events for the zone find nothing to complete.
          Option<Promise<bool>> showFnPromise = Option<Promise<bool>>.None;
          // If the reward arrives and then the close, the reward completes true and clears the
          // slot, so the close changes nothing and the result stays true. A close with no reward
          // before it resolves false.
          data.listener.adRewardConfirmation += target => {
            if (zone != target) return;
            foreach(var promise in showFnPromise) {
              promise.tryComplete(true);
              showFnPromise = showFnPromise.none;
            }
          };
          data.listener.adClosed += target => {
            if (zone != target) return;
            foreach(var promise in showFnPromise) {
              promise.tryComplete(false);
              showFnPromise = showFnPromise.none;
            }
          };
          // The promise is stored before show is called, so the callbacks that follow can find it.
          Fn<Future<bool>> showFn = () =>
            Future<bool>.async(promise => {
              showFnPromise = promise.some();
              data.api.show(zone);
            });
          return rewardedFns(NETWORK, () => data.api.load(zone), showFn, _cacheResult, F.none<CheckIfHasAdNow>());
        }, null
      );

    /// <summary>
    /// Adds debug console commands such as "load interstitial" and "show interstitial" that go
    /// through the sync wrapper.
    /// </summary>
    static void registerDConsole(
      DConsoleRegistrar r, string name, IMediabrixAPI api, string zone
    ) {
      r.register($"load {name}", () => api.load(zone));
      r.register($"show {name}", () => api.show(zone));
    }

    /// <summary>
    /// adReady pushes Ad and adUnavailable pushes Fail, only when the callback's zone id equals the
    /// given zone.
    /// </summary>
    static void registerAdFetchListener(
      MediabrixAdEventListener listener, string zone,
      LORVARELLib.Reactive.IObserver<CacheResult> cacheResult
    ) {
      listener.adReady += target => {
        if (zone != target) return;
        cacheResult.push(CacheResult.Ad);
      };
      listener.adUnavailable += target => {
        if (zone != target) return;
        cacheResult.push(CacheResult.Fail);
      };
    }
  }

  /**
  Callbacks are provided by the publisher to enable further programmatic responses
  to various ad events. For example, these callbacks can be used to programmatically
  cache the next ad rather than wait for availability.

  Parameters are intentionally a single string parameter designated for zone id, and not
  an ad action. The more narrow intent is to help facilitate caching through callback.
*/
  public interface MediabrixAdEventListener {
    event Act<string> adRewardConfirmation;
    event Act<string> adClosed;
    event Act<string> adReady;
    event Act<string> adUnavailable;
    event Act<string> adShown;
    event Act<string> adClicked;
  }

  /// <summary>
  /// Created for the SDK's IAdEventsListener interface. Its private on methods carry that
  /// interface's callback names and re-raise them as C# events. apiInitialized exists only on this
  /// class, carries the start status, and the factory reaches it through the concrete type.
  /// </summary>
  public class MediabrixEventListener : BaseAdListener, MediabrixAdEventListener {
    public MediabrixEventListener() : base("com.mediabrix.android.api.IAdEventsListener") { }
    public event Act<string> apiInitialized;
    public event Act<string> adRewardConfirmation;
    public event Act<string> adClosed;
    public event Act<string> adReady;
    public event Act<string> adUnavailable;
    public event Act<string> adShown;
    public event Act<string> adClicked;

    [UsedImplicitly] void onStarted(string status) =>
      invoke(() => apiInitialized, status);
    [UsedImplicitly] void onAdRewardConfirmation(string target) =>
      invoke(() => adRewardConfirmation, target);
    [UsedImplicitly] void onAdClosed(string target) =>
      invoke(() => adClosed, target);
    [UsedImplicitly] void onAdReady(string target) =>
      invoke(() => adReady, target);
    [UsedImplicitly] void onAdUnavailable(string target) =>
      invoke(() => adUnavailable, target);
    [UsedImplicitly] void onAdShown(string target) =>
      invoke(() => adShown, target);
    [UsedImplicitly] void onAdClicked(string target) =>
      invoke(() => adClicked, target);
  }

  public class MediabrixAPI : Binding, IMediabrixAPI {
    /// <summary>
    /// initialize passes the test URL when testMode is true and the production URL otherwise.
    /// </summary>
    const string TEST_BASE_URL = "https://test-mobile.mediabrix.com/v2/manifest/";
    const string PROD_BASE_URL = "https://mobile.mediabrix.com/v2/manifest/";

    MediabrixAPI(AndroidJavaObject java) : base(java) { }

    /**
    Causes an ad to be cached to local storage.
    */
    public void load(string zone) => java.Call("load", AndroidActivity.current.java, zone, null);

    /**
    Shows am ad for the given zone.
    */
    public void show(string target) => java.Call("show", AndroidActivity.current.java, target);

    void onPause(Context ctx) => java.Call("onPause", ctx.java);
    void onResume(Context ctx) => java.Call("onResume", ctx.java);
    void onDestroy(Context ctx) => java.Call("onDestroy", ctx.java);

    void initialize(Context ctx, string baseUrl, string appId,
      MediabrixEventListener listener) => 
      java.Call("initialize", ctx.java, baseUrl, appId, listener);

    // This future is resolved when `apiInitialized` event occurs.
    public static Future<MediabrixAPI> initialize(
      bool testMode, string appId, bool loggingEnabled, MediabrixEventListener listener
    ) {
      using (var cls = new AndroidJavaClass("com.mediabrix.android.api.MediabrixAPI")) {
        cls.CallStatic("setDebug", loggingEnabled);
        // The SDK instance comes from getInstance, and the AndroidJavaClass handle is disposed
        // when the using block ends.
        var api = new MediabrixAPI(cls.csjo("getInstance"));

        // This activity is captured once and reused for every later pause, resume and destroy
        // call.
        var activity = AndroidActivity.current;
        // According to Mediabrix SDK dev, this is a recommended approach to
        // onPause and onResume.
        ASync.onAppPause.subscribe(paused =>
          AndroidActivity.runOnUI(() => {
                if (paused) api.onPause(activity);
                else api.onResume(activity);
              }
            ));

        ASync.onAppQuit.subscribe(
          _ => AndroidActivity.runOnUI(() => api.onDestroy(activity))
        );

        // The handler is attached before initialize is sent and removes itself on the first
        // apiInitialized, so the promise is completed only once, through ASync.OnMainThread.
        return Future<MediabrixAPI>.async(promise => {
          Act<string> action = null;
          action = msg => {
            if (Log.d.isDebug()) Log.d.debug($"{nameof(MediabrixAPI)} initialized: {msg}");
            listener.apiInitialized -= action;
            ASync.OnMainThread(() => promise.complete(api));
          };
          listener.apiInitialized += action;
          // onResume is sent before initialize, and both run on the UI thread.
          AndroidActivity.runOnUI(() => {
            api.onResume(activity);
            api.initialize(
              activity, testMode ? TEST_BASE_URL : PROD_BASE_URL, appId, listener
            );
          });
        });
      }
    }
  }
}
