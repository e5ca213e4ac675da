/*
 * Drives the MediaBrix ad network through its interstitial and rewarded API, and by firing SDK
 * listener callbacks directly. It checks the results through subscriptions, SDK instance state,
 * debug console commands and captured logs. Global flags and log level are changed before use and
 * put back where later facts would inherit them. The remaining facts cover a Sentry ping to a
 * local HTTP listener and the Option, lazy, Future/Promise and Subject primitives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.beltelor.LORVARELGame;
using com.beltelor.LORVARELGame.AdNetworks;
using com.beltelor.LORVARELGame.Configuration;
using com.beltelor.LORVARELGame.Vendor;
using com.beltelor.LORVARELLib.Components.DebugConsole;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using com.beltelor.LORVARELLib.Logger.Reporting;
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;
using Xunit;
using Sdk = com.mediabrix.android.api.MediabrixAPI;

namespace Tests {
  public class LibraryTests {
    /// <summary>
    /// The factory returns an option; getOrThrow fails the test with this message if nothing is
    /// built for the Android platform set just above.
    /// </summary>
    static AdNetworkProvider.Fns createMediaBrix() {
      Application.platform = RuntimePlatform.Android;
      var cfg = new AdNetworksCfg(new MediaBrixCfg("app-1", "inter", "reward"));
      return MediaBrixAdNet.factory.create(new AdNetworkProvider.InitData(cfg)).getOrThrow("no MediaBrix on Android");
    }

    /// <summary>
    /// Lets tests fire SDK callbacks by name with Invoke, as if the SDK had raised them.
    /// </summary>
    static MediabrixEventListener sdkListener => (MediabrixEventListener) Sdk.getInstance().listener;

    [Fact]
    public void mediaBrixLoadsAndShowsInterstitialAndRewardedAds() {
      var ads = createMediaBrix();
      var cached = new List<CacheResult>();
      ads.interstitial.cacheResult.subscribe(cached.Add);
      ads.interstitial.load();
      Assert.Equal(new[] { CacheResult.Ad }, cached);

      var events = new List<string>();
      var report = new AdEventsReport();
      report.shown.subscribe(_ => events.Add("shown"));
      report.closed.subscribe(_ => events.Add("closed"));
      ads.interstitial.show(report);
      Assert.Equal(new[] { "shown", "closed" }, events);

      Assert.Equal(F.some(true), ads.rewarded.show().value);
      Assert.Equal("app-1", Sdk.getInstance().appId);
    }

    [Fact]
    public void mediaBrixAnswersPerZoneAndOnlyTheCurrentSubscriber() {
      var ads = createMediaBrix();
      var cached = new List<CacheResult>();
      ads.interstitial.cacheResult.subscribe(cached.Add);
      // Unavailable for the "reward" zone must not reach the interstitial stream; only the "inter"
      // call yields the single Fail.
      sdkListener.Invoke("onAdUnavailable", new object[] { "reward" });
      sdkListener.Invoke("onAdUnavailable", new object[] { "inter" });
      Assert.Equal(new[] { CacheResult.Fail }, cached);

      var first = new List<string>();
      var firstReport = new AdEventsReport();
      firstReport.clicked.subscribe(_ => first.Add("clicked"));
      ads.interstitial.show(firstReport);
      // The second show replaces the first report, so the click reaches only the new one and first
      // stays empty.
      ads.interstitial.show(new AdEventsReport());
      sdkListener.Invoke("onAdClicked", new object[] { "inter" });
      Assert.Empty(first);

      // Every shown zone is closed at once; the rewarded show is then expected to complete with
      // some(false), where the first fact got some(true).
      sdkListener.adShown += zone => sdkListener.Invoke("onAdClosed", new object[] { zone });
      Assert.Equal(F.some(false), ads.rewarded.show().value);
    }

    [Fact]
    public void mediaBrixSettingsLifecycleAndDebugConsole() {
      LORVARELGame.adNetworkTestMode.value = true;
      LORVARELGame.adNetworkLogging.value = true;
      // The flags are global, so finally resets them even when an assertion fails.
      try {
        using (var logs = new Logs()) {
          var ads = createMediaBrix();
          // Test mode picks the test-mobile URL and logging exposes adReady lines; with both off
          // below, the mobile URL is used and nothing is logged.
          Assert.StartsWith("https://test-mobile.", Sdk.getInstance().baseUrl);
          ads.interstitial.load();
          Assert.True(logs.has("MediaBrix adReady: inter"));
        }
      }
      finally {
        LORVARELGame.adNetworkTestMode.value = false;
        LORVARELGame.adNetworkLogging.value = false;
      }
      using (var logs = new Logs()) {
        var ads = createMediaBrix();
        Assert.StartsWith("https://mobile.", Sdk.getInstance().baseUrl);
        ads.interstitial.load();
        Assert.False(logs.has("adReady"));
      }

      // Pause and quit on the ASync behaviour reach the SDK as paused and destroyed state.
      ASync.behaviour.OnApplicationPause(true);
      Assert.True(Sdk.getInstance().paused);
      ASync.behaviour.OnApplicationPause(false);
      Assert.False(Sdk.getInstance().paused);
      ASync.behaviour.OnApplicationQuit();
      Assert.True(Sdk.getInstance().destroyed);

      DConsole.instance.show();
      // Assert.Equal compares sequences, so the commands must be registered in this order.
      Assert.Equal(
        new[] { "MediaBrix: load interstitial", "MediaBrix: show interstitial", "MediaBrix: load rewarded", "MediaBrix: show rewarded" },
        DConsole.instance.commands.Keys
      );
      var ready = new List<string>();
      sdkListener.adReady += ready.Add;
      DConsole.instance.commands["MediaBrix: load rewarded"]();
      Assert.Equal(new[] { "reward" }, ready);
    }

    [Fact]
    public void mediaBrixQueuesCallsUntilTheSdkHasStarted() {
      createMediaBrix();
      var api = MediabrixAPI.initialize(false, "app-1", false, sdkListener).value.getOrThrow("not started");
      // Filled in by the Future.async callback; completing it below hands the API to
      // MediabrixSyncAPI.
      Promise<MediabrixAPI> started = null;
      var sync = new MediabrixSyncAPI(Future<MediabrixAPI>.async(p => started = p));
      var ready = new List<string>();
      sdkListener.adReady += ready.Add;
      // Issued before the API future completes, so it waits; completing the promise runs the
      // queued load, which then reports "inter".
      sync.load("inter");
      Assert.Empty(ready);
      started.complete(api);
      Assert.Equal(new[] { "inter" }, ready);
    }

    [Fact]
    public void sentryPingPostsAppPlatformAndVersion() {
      // Port 0 lets the OS choose a free port; the probe stops at once so HttpListener can take
      // that number.
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      var port = ((IPEndPoint) probe.LocalEndpoint).Port;
      probe.Stop();
      using (var server = new HttpListener())
      using (var logs = new Logs()) {
        server.Prefixes.Add($"http://127.0.0.1:{port}/");
        server.Start();
        Application.platform = RuntimePlatform.Android;
        // DEBUG only around sendPing so its debug line is captured, then back to INFO.
        Log.d.level = Log.Level.DEBUG;
        var dsn = new SentryAPI.DSN(new Uri($"http://key@127.0.0.1:{port}/api/7/store/"));
        var www = SentryAppAggregator.sendPing(dsn, "cars", new VersionNumber(1, 2, 3, '_'), Log.d);
        Log.d.level = Log.Level.INFO;

        var ctx = server.GetContextAsync().WaitAsync(TimeSpan.FromSeconds(10)).Result;
        Assert.Equal("/ping", ctx.Request.Url.AbsolutePath);
        // Version 1.2.3 goes out as "1.2.3" in the form body, while the log line shows it with the
        // '_' separator as v1_2_3.
        Assert.Equal("app=cars&platform=Android&version=1.2.3", new StreamReader(ctx.Request.InputStream).ReadToEnd());
        ctx.Response.Close();
        // Up to 500 rounds of 10 ms, about five seconds, pumping coroutines so the request's
        // completion runs; stops once "POST done" is logged.
        for (var i = 0; i < 500 && !logs.has("POST done"); i++) {
          Thread.Sleep(10);
          ASync.behaviour.resumeCoroutines();
        }
        Assert.True(www.isDone);
        Assert.True(logs.has($"sendPing to http://127.0.0.1:{port}/ping with cars (v1_2_3)"));
        Assert.True(logs.has("SentryAppAggregator: POST done"));
      }
    }

    [Fact]
    public void optionIsNoneByDefaultAndComparesByValue() {
      Assert.True(default(Option<int>).isNone);
      Assert.Equal(F.some(4), F.some(2).map(x => x * 2));
      Assert.Equal(F.none<int>(), F.none<int>().map(x => x * 2));
      Assert.Equal(3, F.none<int>().getOrElse(() => 3));
      Assert.True(F.opt<string>(null).isNone);
      // some(0) differs from none, so zero is not read as missing.
      Assert.NotEqual(F.some(0), F.none<int>());
      Assert.Equal("gone", Assert.Throws<InvalidOperationException>(() => F.none<int>().getOrThrow("gone")).Message);
      var lazyRuns = 0;
      var lazy = F.lazy(() => ++lazyRuns);
      // Two reads of strict leave lazyRuns at 1: the function runs once.
      Assert.Equal(lazy.strict, lazy.strict);
      Assert.Equal(1, lazyRuns);
    }

    [Fact]
    public void futureCompletesOnceAndRunsCallbacksBeforeAndAfter() {
      Promise<int> promise = null;
      var future = Future<int>.async(p => promise = p);
      var seen = new List<int>();
      future.onComplete(seen.Add);
      Assert.True(future.value.isNone);
      // The first completion wins; later tryComplete returns false and complete throws. Callbacks
      // added before and after completion both get 1, giving [1, 1].
      Assert.True(promise.tryComplete(1));
      Assert.False(promise.tryComplete(2));
      Assert.Throws<InvalidOperationException>(() => promise.complete(3));
      future.onComplete(seen.Add);
      Assert.Equal(new[] { 1, 1 }, seen);
    }

    [Fact]
    public void subjectPushesToCurrentSubscribersOnly() {
      var subject = new Subject<int>();
      var a = new List<int>();
      var b = new List<int>();
      var subA = subject.subscribe(a.Add);
      subject.push(1);
      subject.subscribe(b.Add);
      // a stops after 1 by unsubscribing, b joins after 1 so gets only 2, and a push after finish
      // reaches nobody.
      subA.unsubscribe();
      subject.push(2);
      subject.finish();
      subject.push(3);
      Assert.Equal(new[] { 1 }, a);
      Assert.Equal(new[] { 2 }, b);
    }
  }
}
