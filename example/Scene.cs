/*
 * Builds one drivable desert scene without the engine and steps it by hand. The constructor
 * creates a WorldBinding and an AdvancedCar with a body, a head and two wheels on motorised
 * hinges. It writes their serialized private fields through reflection and registers the car group
 * and car assets under Resources paths. startLevel must come next: it initialises the world, then
 * the car. Each step call advances one fixed tick: it sets ground contact, lets the car apply
 * drive and tilt, moves the body and wheels, advances Time.time, then runs the car's LateUpdate.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Assets.Code;
using Assets.Code.Cars;
using Assets.Code.Cars.assets;
using Assets.Code.Models;
using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELLib.Data.scenes;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.unity_serialization;
using UnityEngine;
using UnityEngine.Audio;
using Object = UnityEngine.Object;

namespace Example {
  // The engine's part of one scene: its objects, their serialized values, the assets in Resources and
  // the physics steps. Unity's loader and physics do this in the game.
  public class Scene {
    public readonly WorldBinding world;
    public readonly AdvancedCar car;
    public readonly AdvancedCarBinding binding;
    public readonly Rigidbody2D body;
    public readonly HingeJoint2D[] hinges = new HingeJoint2D[2];
    public readonly Collider2D head;

    /// <summary>
    /// Walks from the runtime type up through its base types, because GetField with NonPublic does
    /// not return private fields declared on a base class. It assigns the first field with that
    /// name. If no type declares it, t becomes null after object and the next GetField throws
    /// NullReferenceException.
    /// </summary>
    public static void set(object target, string field, object value) {
      for (var t = target.GetType(); ; t = t.BaseType) {
        var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (f != null) { f.SetValue(target, value); return; }
      }
    }

    /// <summary>
    /// worldPositionStays is false, so (x, y) is the offset from the parent. It returns the T the
    /// new object already has, such as its Transform, or else adds one.
    /// </summary>
    static T child<T>(Transform parent, string name, float x, float y) where T : Component {
      var go = new GameObject(name);
      go.transform.SetParent(parent, false);
      go.transform.localPosition = new Vector3(x, y);
      return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>
    /// The clock is reset to zero before anything is built, so each Scene starts at time 0. Both hp
    /// values reach the world wrapped as present options.
    /// </summary>
    public Scene(int startingHp = 3, int maxHp = 5) {
      Time.time = 0;
      Application.isPlaying = true;
      world = new GameObject("Desert World").AddComponent<WorldBinding>();
      set(world, "_prefix", "Desert");
      set(world, "_advancedMode", true);
      set(world, "_numberOfLevels", 3);
      set(world, "levelIndexOffset", 0);
      set(world, "_levelsFromBlocks", new WorldBinding.LevelsFromBlocksOpt());
      set(world, "_iapData", new PermanentIAP { uniqueId = "desert", defaultLanguageListing = { title = "Desert" } });
      set(world, "localNotificationTexts", new com.beltelor.LORVARELGame.LocalNotifications.NotificationTextsLists());
      set(world, "_playerStartingHp", new UnityOptionInt(F.some(startingHp)));
      set(world, "_playerMaxHp", new UnityOptionInt(F.some(maxHp)));
      set(world, "_playIcon", new Sprite { name = "play" });
      var achievements = new List<WorldBinding.LevelAchievments>();
      // Makes two levels: level 1 asks for 1 backflip and a time of 75, level 2 for 2 backflips
      // and 90.
      for (var i = 1; i <= 2; i++) {
        var a = new WorldBinding.LevelAchievments { sceneRef = new RuntimeSceneRef(new Object { name = $"Desert Level {i}" }) };
        a.achievement1.type = WorldBinding.AchievementType.BACKFLIPS;
        a.achievement1.value = i;
        a.achievement2.type = WorldBinding.AchievementType.TIME;
        a.achievement2.value = 60 + i * 15;
        achievements.Add(a);
      }
      set(world, "achievements", achievements);

      car = new GameObject("Buggy").AddComponent<AdvancedCar>();
      body = child<Rigidbody2D>(car.transform, "Body", 0, 0);
      // The head sits one unit above the body's origin.
      head = child<Collider2D>(body.transform, "Head", 0, 1);
      set(car, "_body", body);
      set(car, "centerOfMass", child<Transform>(body.transform, "Center Of Mass", 0, -0.3f));
      set(car, "breakAtStart", true);
      set(car, "head", head);
      // A null parent puts the sprites at the root, not under the car.
      var sprites = child<CarSprites>(null, "Buggy Sprites", 0, 0);
      for (var i = 0; i < 2; i++) {
        // Left wheel at (-1, -0.5), right wheel at (1, -0.5); hinges[0] is always the left one.
        var wheel = child<Rigidbody2D>(body.transform, i == 0 ? "Left Wheel" : "Right Wheel", i == 0 ? -1 : 1, -0.5f);
        wheel.gameObject.AddComponent<Collider2D>().sharedMaterial = new PhysicsMaterial2D();
        hinges[i] = wheel.gameObject.AddComponent<HingeJoint2D>();
        hinges[i].useMotor = true;
        if (i == 0) car.leftWheel = wheel; else car.rightWheel = wheel;
        child<WheelSprite>(sprites.transform, "Wheel Sprite", i == 0 ? -1 : 1, -0.5f);
      }

      binding = new AdvancedCarBinding { name = "Buggy", sprites = sprites };
      binding.stats = new AdvancedCarBinding.Stats { acceleration = 80, maxSpeed = 200, tilt = 300, wheelsFriction = 0.9f };
      // Keyed by the world's prefix in lower case and by the car's name.
      Resources.assets["World Cars/desert"] = new CarsGroup { cars = new CarBinding[] { binding } };
      Resources.assets["Car Assets/Buggy"] = new CarAssetsSO();
    }

    public void startLevel(int level) {
      var audio = new CarAudioDataSO { name = "Default Drive", engine = new AudioClip { name = "engine" } };
      var levelData = new BaseCar.CarLevelInitData(binding, new CarSprites.PartsForSingleCar(), audio);
      var initData = new BaseCar.CarInitData(levelData, new AudioMixerGroup(), null);
      // The world is initialised first; the car's starting hp is read from world.playerStartingHp
      // when car.init is called.
      world.init();
      car.init(true, world.playerStartingHp, F.some(initData), new LevelNumber(level));
    }

    /// <summary>
    /// Ground contact is reported through each wheel's collider, which the car's physics can then
    /// query.
    /// </summary>
    public void step(BaseCar.DriveMode mode, float tilt, bool onGround = true) {
      foreach (var hinge in hinges) hinge.GetComponent<Collider2D>().touching = onGround;
      car.updatePhysics(mode, tilt);
      var dt = Time.fixedDeltaTime;
      // Torque gathered through AddTorque during updatePhysics is applied once and then cleared.
      // Without the clear it would build up across steps. Example: 50 torque × 0.02 s adds 1
      // degree per second of spin.
      body.angularVelocity += body.totalTorque * dt;
      body.totalTorque = 0;
      body.rotation += body.angularVelocity * dt;
      // With the motor on, the wheels take the motor speed. With it off they coast, losing 1% a
      // step, for example 100 becomes 99.
      var wheelSpeed = hinges[0].useMotor ? hinges[0].motor.motorSpeed : hinges[0].jointSpeed * 0.99f;
      foreach (var hinge in hinges) hinge.jointSpeed = wheelSpeed;
      // Converts degrees per second to radians per second and multiplies by a 0.5 wheel radius. A
      // motor speed of -360 gives about 3.14 units per second to the right.
      body.velocity = new Vector2((float) (-wheelSpeed * Math.PI / 180 * 0.5), 0);
      foreach (var hinge in hinges) {
        var wheel = hinge.GetComponent<Rigidbody2D>();
        wheel.rotation += -wheelSpeed * dt;
      }
      // Only x moves; height stays as it is.
      body.transform.position += new Vector3(body.velocity.x * dt, 0);
      Time.time += dt;
      car.LateUpdate();
    }
  }
}
