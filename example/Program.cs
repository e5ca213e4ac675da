/*
 * Runs the car game without the engine: starts level 1 in a Scene, prints the world's level
 * labels, achievements and cars, drives for a number of steps with the second half in the air,
 * then prints motor, tilt, speed, wheel sprite and engine state. Next it creates the MediaBrix ad
 * network with the platform set to Android, subscribes to its results, and loads and shows both ad
 * kinds. With a fourth argument it sends a ping to that Sentry DSN, resuming coroutines by hand
 * while it waits.
 */
using System;
using System.Linq;
using System.Threading;
using Assets.Code;
using Assets.Code.Models;
using Assets.Code.Utils;
using com.beltelor.LORVARELGame.AdNetworks;
using com.beltelor.LORVARELGame.Configuration;
using com.beltelor.LORVARELGame.Vendor;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using com.beltelor.LORVARELLib.Logger.Reporting;
using UnityEngine;

namespace Example {
  public static class Program {
    // Arguments: [steps] [forward|backward|none] [tilt] [sentry DSN url]
    public static void Main(string[] args) {
      // Defaults are 300 steps, forward and tilt 1; int.Parse and float.Parse throw on text that
      // is not a number.
      var steps = args.Length > 0 ? int.Parse(args[0]) : 300;
      var mode = args.Length > 1 ? args[1] : "forward";
      var tilt = args.Length > 2 ? float.Parse(args[2]) : 1f;
      Debug.isDebugBuild = true;

      TestingShortcuts.init();
      var scene = new Scene();
      var world = scene.world;
      scene.startLevel(1);
      var car = scene.car;
      Console.WriteLine($"world {world.sceneName}: {string.Join(", ", world.getAllLevelLabels())}");
      foreach (var i in new[] { 1, 2 }) {
        var a = world.getAchievements(new LevelId(world.prefix, new LevelNumber(i)));
        Console.WriteLine($"  level {i}: {a.achievement1.description()}; {a.achievement2.description()}");
      }
      Console.WriteLine($"cars: {string.Join(", ", world.cars.a.Select(c => c.name))}; starting HP: {world.playerStartingHp}");

      // Any mode other than forward or backward, such as none, sets both flags false.
      var driveMode = BaseCar.driveMode(mode == "forward", mode == "backward");
      // The car is on the ground for the first half: with 300 steps, steps 0 to 149, and in the
      // air from step 150.
      for (var i = 0; i < steps; i++) scene.step(driveMode, tilt, onGround: i < steps / 2);
      foreach (var h in car.healthOpt) h.addHealth(-1);
      Console.WriteLine(
        $"after {steps} steps {driveMode}, tilt {tilt}, in the air from step {steps / 2}: " +
        $"motors {string.Join(", ", scene.hinges.Select(h => $"{(h.useMotor ? "on" : "off")} {h.motor.motorSpeed}/{h.motor.maxMotorTorque}"))}; " +
        $"tilt {car.tilt.value}; speed ratio {car.getCurrentSpeedRatio():F2}; rotation {car.body.rotation:F0}"
      );
      foreach (var playerCar in car.maybePlayerCar) {
        var wheels = playerCar.sprites.GetComponentsInChildren<WheelSprite>();
        Console.WriteLine($"wheel sprites at {string.Join(", ", wheels.Select(w => w.transform.localPosition))}; engine pitch {playerCar.carAudioPlayer.engine.pitch:F2}");
      }
      Console.WriteLine($"HP after a hit: {car.healthOpt.map(h => h.currentHealth.value)}; result: {car.toLevelCompletedData()}");

      Application.platform = RuntimePlatform.Android;
      var cfg = new AdNetworksCfg(new MediaBrixCfg("example-app", "example-interstitial", "example-rewarded"));
      // Handlers are subscribed before load and show, so results raised during those calls are
      // printed.
      foreach (var ads in MediaBrixAdNet.factory.create(new AdNetworkProvider.InitData(cfg))) {
        ads.interstitial.cacheResult.subscribe(r => Console.WriteLine($"interstitial cache: {r}"));
        ads.rewarded.cacheResult.subscribe(r => Console.WriteLine($"rewarded cache: {r}"));
        var report = new AdEventsReport();
        report.shown.subscribe(_ => Console.WriteLine("interstitial shown"));
        report.closed.subscribe(_ => Console.WriteLine("interstitial closed"));
        ads.interstitial.load();
        ads.interstitial.show(report);
        ads.rewarded.load();
        ads.rewarded.show().onComplete(rewarded => Console.WriteLine($"rewarded: {rewarded}"));
      }

      if (args.Length > 3) {
        var www = SentryAppAggregator.sendPing(new SentryAPI.DSN(new Uri(args[3])), "Program", new VersionNumber(1, 2, 3), Log.d);
        // Waits at most 500 × 10 ms, about 5 seconds, resuming coroutines on this thread after
        // each pause until the request reports done.
        for (var i = 0; i < 500 && !www.isDone; i++) {
          Thread.Sleep(10);
          ASync.behaviour.resumeCoroutines();
        }
        ASync.behaviour.resumeCoroutines();
        // A null error prints as sent.
        Console.WriteLine($"ping: {www.error ?? "sent"}");
      }
    }
  }
}
