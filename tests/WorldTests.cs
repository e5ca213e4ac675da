/*
 * Checks how a world definition derives runtime data: level labels, per-level achievements,
 * starting hp, car list, icons, notification texts, validation logs, and the development-only
 * testing shortcuts. Each fact edits fields of a fresh world through Scene.set, then reads the
 * computed members, with Logs capturing warnings and errors. Static platform, build and input
 * state is set explicitly before it is relied on.
 */
using System;
using System.Linq;
using System.Reflection;
using Assets.Code;
using Assets.Code.Cars.assets;
using Assets.Code.Models;
using Assets.Code.Utils;
using com.beltelor.LORVARELGame.LocalNotifications;
using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELLib.Data.scenes;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.unity_serialization;
using Example;
using UnityEngine;
using Xunit;

namespace Tests {
  public class WorldTests {
    /// <summary>
    /// xUnit makes a new class instance per fact, so each gets a fresh world and field edits do not
    /// leak.
    /// </summary>
    readonly WorldBinding world = new Scene().world;

    [Fact]
    public void levelsAreLabelledFromTheSceneNameAndCountedFromBlocksWhenSet() {
      // An offset of 10 shifts the numbering, so the three labels read 11 to 13.
      Scene.set(world, "levelIndexOffset", 10);
      Assert.Equal(new[] { "Desert Level 11", "Desert Level 12", "Desert Level 13" }, world.getAllLevelLabels().Select(l => l.name));
      Scene.set(world, "useCustomSceneName", true);
      Scene.set(world, "_sceneName", "Dunes");
      var blocks = new WorldBinding.LevelsFromBlocksOpt();
      // A present blocks list of two levels sets the count to two; the offset still applies and
      // the custom name replaces Desert.
      Scene.set(blocks, "_isSome", true);
      Scene.set(blocks, "_value", new WorldBinding.LevelsFromBlocks { levels = new WorldBinding.LevelFromBlocks[2] });
      Scene.set(world, "_levelsFromBlocks", blocks);
      Assert.Equal(new[] { "Dunes Level 11", "Dunes Level 12" }, world.getAllLevelLabels().Select(l => l.name));
    }

    [Fact]
    public void achievementsAreFoundByTheLevelInTheirSceneName() {
      world.init();
      var level2 = world.getAchievements(new LevelId("Desert", new LevelNumber(2)));
      Assert.Equal("Do 2 Backflips", level2.achievement1.description());
      Assert.Equal("Complete level in 1:30", level2.achievement2.description());
      level2.achievement1 = new WorldBinding.Achievment { type = WorldBinding.AchievementType.FRONTFLIPS, value = 1 };
      // A value of 1 gives the singular Frontflip, 2 the plural Backflips.
      Assert.Equal("Do 1 Frontflip", level2.achievement1.description());
      Assert.Equal("Find special star", new WorldBinding.Achievment { type = WorldBinding.AchievementType.STAR }.description());
      using (var logs = new Logs()) {
        // A level with no entry still yields an object, with level number -2, and logs a warning.
        Assert.Equal(new LevelNumber(-2), world.getAchievements(new LevelId("Desert", new LevelNumber(3))).levelNumber);
        Assert.True(logs.has("Warning: [WARN] No achievements for Desert Level 3!"));
      }
      var unnamed = new WorldBinding.LevelAchievments { sceneRef = new RuntimeSceneRef(new UnityEngine.Object()) };
      unnamed.init();
      // An unnamed scene reference leaves the level number at -1 after init.
      Assert.Equal(-1, unnamed.levelNumber.value);
    }

    [Fact]
    public void startingHpIsAtLeastOneAndOptional() {
      Assert.Equal(F.some(new WorldBinding.PlayerHp(3, F.some(5u))), world.playerStartingHp);
      using (var logs = new Logs()) {
        // A starting hp of 0 is raised to 1 and logged.
        Assert.Equal(1u, new Scene(startingHp: 0).world.playerStartingHp.getOrThrow("no hp").hp);
        Assert.True(logs.has("playerStartingHp for Desert World is less than 1!"));
      }
      // An empty UnityOptionInt makes the starting hp None.
      Scene.set(world, "_playerStartingHp", new UnityOptionInt());
      Assert.True(world.playerStartingHp.isNone);
    }

    [Fact]
    public void carsComeFromTheGeneratedResourcesAndAreCachedWhilePlaying() {
      var cars = world.cars;
      Assert.Equal(new[] { "Buggy" }, cars.a.Select(c => c.name));
      Resources.assets["World Cars/desert"] = new CarsGroup();
      // While playing, the first list is kept after the resource is replaced; with isPlaying off,
      // the replaced empty group is read and throws.
      Assert.Equal(cars, world.cars);
      Application.isPlaying = false;
      var error = Assert.Throws<InvalidOperationException>(() => world.cars);
      Assert.Equal("Generated car list should not be empty for world Desert World @ World Cars/desert!", error.Message);
    }

    [Fact]
    public void iconsTextsAndIapChecks() {
      Assert.Equal(new Scene().world.customizationBackgroundData.value, world.customizationBackgroundData.value);
      Assert.Equal("play", world.worldSelectPlayIcon.name);
      Scene.set(world, "_optionalPlayIconWorldSelect", new Sprite { name = "world play" });
      // The optional sprite overrides the default play icon.
      Assert.Equal("world play", world.worldSelectPlayIcon.name);

      Assert.Equal("New world unlocked!", world.notificationTexts.title);
      Scene.set(world, "localNotificationTexts", new NotificationTextsLists { titles = new[] { "Sand!" }, bodies = new[] { "Go" } });
      // The texts then come from these one-entry lists.
      Assert.Equal(("Sand!", "Go"), (world.notificationTexts.title, world.notificationTexts.body));

      using (var logs = new Logs()) {
        world.OnValidate();
        // Non-public, so reached through reflection.
        typeof(WorldBinding).GetMethod("inspectorPrintTitleToConsole", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(world, null);
        Scene.set(world, "_iapData", new PermanentIAP());
        world.OnValidate();
        // The first OnValidate logs nothing; the list holds the title line, then the two IAP
        // errors, in order.
        Assert.Equal(
          new[] { "Log: [INFO] world: Desert World, title: Desert", "Error: [ERROR] PermanentIAP has no uniqueId!", "Error: [ERROR] PermanentIAP  has no title!" },
          logs.lines
        );
      }
    }

    [Fact]
    public void testingShortcutsRunOnlyInDevelopmentAndSpeedUpTime() {
      Debug.isDebugBuild = false;
      Application.platform = RuntimePlatform.Android;
      // Not a debug build: Android disables shortcuts, a Windows player enables them.
      Assert.False(TestingShortcuts.enabled);
      Application.platform = RuntimePlatform.WindowsPlayer;
      Assert.True(TestingShortcuts.enabled);

      var shortcuts = new GameObject().AddComponent<TestingShortcuts>();
      // No keys give scale 1, S 5, D 2 and both 10.
      foreach (var (keys, scale) in new[] { (new KeyCode[0], 1f), (new[] { KeyCode.S }, 5f), (new[] { KeyCode.D }, 2f), (new[] { KeyCode.S, KeyCode.D }, 10f) }) {
        Input.held.Clear();
        Input.held.UnionWith(keys);
        shortcuts.Update();
        Assert.Equal(scale, Time.timeScale);
      }
      // A last update with no keys puts timeScale back to 1 for later tests.
      Input.held.Clear();
      shortcuts.Update();
    }
  }
}
