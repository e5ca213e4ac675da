/*
 * xUnit tests that drive an AdvancedCar in an engine-free Scene and check motors, top speed, init
 * from bindings, health, boosts, resets, materials, contacts, flips, wheel sprites and engine
 * sound. Each test gets a fresh instance and Scene; most call started first, and Scene.set writes
 * a named field before the behaviour under test.
 */
using System.Linq;
using Assets.Code;
using Assets.Code.Cars;
using Assets.Code.Cars.assets;
using Assets.Code.Models;
using Assets.Code.Screens.PlayScreen;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using Example;
using UnityEngine;
using Xunit;
using DriveMode = Assets.Code.BaseCar.DriveMode;

namespace Tests {
  public class CarTests {
    readonly Scene scene = new Scene();
    AdvancedCar car => scene.car;
    HingeJoint2D left => scene.hinges[0];

    /// <summary>
    /// Time.time is static, so each test starts the clock at 0.
    /// </summary>
    public CarTests() { Time.time = 0; }


    Scene started() {
      scene.startLevel(1);
      return scene;
    }

    [Fact]
    public void drivingSetsTheWheelMotorsAndTiltTurnsTheBody() {
      started();
      var fixedUpdates = 0;
      car.onFixedUpdate.subscribe(_ => fixedUpdates++);
      // With DriveMode.Nothing the motors are on at speed 0, and tilt input 1 leaves tilt at 0 and
      // the body without spin.
      scene.step(DriveMode.Nothing, 1);
      Assert.True(left.useMotor);
      Assert.Equal(0, left.motor.motorSpeed);
      Assert.Equal(0, car.tilt.value);
      Assert.Equal(0, car.body.angularVelocity);

      // Forward expects every hinge at speed 1500 with torque 80, tilt 1, a positive spin and one
      // fixed update per step.
      scene.step(BaseCar.driveMode(true, false), 1);
      Assert.True(scene.hinges.All(h => h.useMotor && h.motor.motorSpeed == 1500 && h.motor.maxMotorTorque == 80));
      Assert.Equal(1, car.tilt.value);
      Assert.True(car.body.angularVelocity > 0);
      Assert.Equal(2, fixedUpdates);

      // Calling updatePhysics directly: backward reverses the speed to -1500, and forward plus
      // backward turns the motor off.
      car.updatePhysics(BaseCar.driveMode(false, true));
      Assert.Equal(-1500, left.motor.motorSpeed);
      car.updatePhysics(BaseCar.driveMode(true, true));
      Assert.False(left.useMotor);
    }

    [Fact]
    public void motorsCoastAboveTheTopSpeedAndTopSpeedGrowsWhenIncremental() {
      started();
      // One unit above top speed, forward makes the motor coast, while backward drive at that
      // speed the other way keeps it on.
      car.body.velocity = new Vector2(car.calculatedMaxSpeed + 1, 0);
      car.updatePhysics(DriveMode.AccelerateForward);
      Assert.False(left.useMotor);
      car.body.velocity = new Vector2(-car.calculatedMaxSpeed - 1, 0);
      car.updatePhysics(DriveMode.AccelerateBackward);
      Assert.True(left.useMotor);

      // With disableMotorOnHighSpeed the joint speed decides: 1400 keeps the motor on, 1600 turns
      // it off.
      Scene.set(car, "disableMotorOnHighSpeed", true);
      car.body.velocity = Vector2.zero;
      left.jointSpeed = 1400;
      car.updatePhysics(DriveMode.AccelerateForward);
      Assert.True(left.useMotor);
      left.jointSpeed = 1600;
      car.updatePhysics(DriveMode.AccelerateForward);
      Assert.False(left.useMotor);

      // incrementalMaxSpeed starts the top speed at 10; ten forward updates at 9.5 are expected to
      // raise it to 10.6, within three decimal places.
      Scene.set(car, "incrementalMaxSpeed", true);
      Assert.Equal(10, car.calculatedMaxSpeed);
      car.body.velocity = new Vector2(9.5f, 0);
      for (var i = 0; i < 10; i++) car.updatePhysics(DriveMode.AccelerateForward);
      Assert.Equal(10.6f, car.calculatedMaxSpeed, 3);
    }

    [Fact]
    public void initAppliesTheBindingAndBuildsThePlayerCar() {
      // Captured before init: this material must still read the stub default 0.4 after the right
      // wheel gets friction 0.9.
      var wheelMaterial = car.leftWheel.GetComponent<Collider2D>().sharedMaterial;
      var customAudio = new CarAudioDataSO { engine = new AudioClip() };
      // Audio placed on the Buggy assets before start must become the player car's engine clip.
      Scene.set(Resources.assets["Car Assets/Buggy"], "customCarAudio", customAudio);
      started();
      var playerCar = car.maybePlayerCar.getOrThrow("no player car");
      Assert.NotSame(scene.binding.sprites, playerCar.sprites);
      Assert.Same(car.body.transform, playerCar.sprites.transform.parent);
      Assert.Same(customAudio.engine, playerCar.carAudioPlayer.engine.clip);
      var friction = car.rightWheel.GetComponent<Collider2D>().sharedMaterial;
      Assert.Equal(0.9f, friction.friction);
      Assert.Equal(0.4f, wheelMaterial.friction);
      Assert.Equal(-0.3f, car.body.centerOfMass.y);
      Assert.Equal(200f, (float) typeof(BaseCar).GetField("maxTiltSpeed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(car));
    }

    [Fact]
    public void initLogsABindingOfAnotherKindAndHeadHitsEndThePerfectRunOnlyWhilePlaying() {
      var state = RxRef.a(PlayState.PAUSED);
      car.initAdvanced(state);
      // A plain CarBinding named Plain, not an AdvancedCarBinding, so init is expected to log an
      // error.
      var data = new BaseCar.CarInitData(
        new BaseCar.CarLevelInitData(new CarBinding { name = "Plain", sprites = scene.binding.sprites }, default, new CarAudioDataSO()),
        null, null
      );
      Resources.assets["Car Assets/Plain"] = new CarAssetsSO();
      using (var logs = new Logs()) {
        car.init(true, F.none<WorldBinding.PlayerHp>(), F.some(data), new LevelNumber(1));
        Assert.True(logs.has("Error: [ERROR] Car Plain should be AdvancedCarBinding"));
      }
      var hit = new Collision2D { otherCollider = scene.head, collider = new GameObject().AddComponent<Collider2D>() };
      // While paused, a head hit leaves the perfect run intact.
      car.OnCollisionEnter2D(hit);
      Assert.True(car.perfectRun.value);
      state.value = PlayState.PLAYING;
      // While playing, a wheel contact keeps it; only the head hit ends it.
      car.OnCollisionEnter2D(new Collision2D { otherCollider = car.leftWheel.GetComponent<Collider2D>() });
      Assert.True(car.perfectRun.value);
      car.OnCollisionEnter2D(hit);
      Assert.False(car.perfectRun.value);
    }

    [Fact]
    public void healthStaysWithinZeroAndTheMaximumAndResets() {
      started();
      var health = car.healthOpt.getOrThrow("no health");
      // The maximum is 5: +10 stops at 5, -10 stops at 0, and reset restores the starting 3.
      health.addHealth(10);
      Assert.Equal(5u, health.currentHealth.value);
      health.addHealth(-10);
      Assert.Equal(0u, health.currentHealth.value);
      car.resetState();
      Assert.Equal(3u, health.currentHealth.value);
      // With no maximum, health just adds: 3 + 10 = 13.
      var unbounded = new BaseCar.Health(RxRef.a(3u), F.none<uint>(), 3);
      unbounded.addHealth(10);
      Assert.Equal(13u, unbounded.currentHealth.value);
    }

    [Fact]
    public void speedBoostRaisesTopAndWheelSpeedUntilItRunsOut() {
      started();
      // speedBoost(2, 1) doubles the top speed to 40, so velocity 10 gives ratio 10 / 40 = 0.25
      // and wheel speed goes from 1500 to 3000.
      car.speedBoost(2, 1);
      Assert.Equal(40, car.calculatedMaxSpeed);
      car.body.velocity = new Vector2(10, 0);
      Assert.Equal(0.25f, car.getCurrentSpeedRatio());
      car.updatePhysics(DriveMode.AccelerateForward);
      Assert.Equal(3000, left.motor.motorSpeed);
      // By time 1.5 the boost has ended: boost 1 and ratio 0.5, that is 10 over a top speed of 20.
      Time.time = 1.5f;
      Assert.Equal(1, car.calculatedBoost);
      Assert.Equal(0.5f, car.getCurrentSpeedRatio());
    }

    [Fact]
    public void resetStopsEveryBodyAndGravityScalesThemAll() {
      started();
      foreach (var rb in car.GetComponentsInChildren<Rigidbody2D>()) {
        rb.velocity = new Vector2(3, 4);
        rb.angularVelocity = 90;
      }
      car.lost = true;
      car.resetState();
      Assert.False(car.lost);
      // Reset expects zero linear and angular velocity on every body; gravity scale then reaches
      // all three.
      Assert.All(car.GetComponentsInChildren<Rigidbody2D>(), rb => Assert.Equal(0, rb.velocity.magnitude + rb.angularVelocity));
      car.setGravityScale(0.5f);
      Assert.Equal(new[] { 0.5f, 0.5f, 0.5f }, car.GetComponentsInChildren<Rigidbody2D>().Select(rb => rb.gravityScale));
    }

    [Fact]
    public void materialSwapsOnEverySpriteAndIsRestored() {
      var original = new Material();
      // Renderers go on the binding's wheel sprites before start, so the copied player car sprites
      // carry them.
      foreach (var w in scene.binding.sprites.GetComponentsInChildren<WheelSprite>())
        w.gameObject.AddComponent<SpriteRenderer>().sharedMaterial = original;
      using (var logs = new Logs()) {
        car.setMaterial(new Material());
        Assert.True(logs.has("has no PlayerCar! [car=Buggy]"));
      }
      started();
      var renderers = car.maybePlayerCar.getOrThrow("no player car").sprites.GetComponentsInChildren<SpriteRenderer>();
      var glow = new Material();
      car.setMaterial(glow);
      Assert.True(car.materialChanged && renderers.Length == 2 && renderers.All(r => r.sharedMaterial == glow));
      car.restoreMaterial();
      Assert.True(!car.materialChanged && renderers.All(r => r.sharedMaterial == original));
    }

    [Fact]
    public void triggersAndCollisionsReportWhatTheCarTouches() {
      started();
      var other = new Scene().car;
      var finish = new GameObject { tag = "Finish" }.AddComponent<Collider2D>();
      var wall = new GameObject().AddComponent<Collider2D>();
      var otherCarTrigger = other.leftWheel.gameObject.AddComponent<Collider2D>();
      var ownTrigger = car.leftWheel.GetComponent<Collider2D>();
      foreach (var c in new[] { finish, wall, otherCarTrigger, ownTrigger }) c.isTrigger = true;
      var finished = 0;
      var carTriggers = 0;
      car.finishTrigger.subscribe(_ => finished++);
      car.carTrigger.subscribe(_ => carTriggers++);
      var forwarder = car.GetComponent<OnTriggerEnter2DForwarder>();
      // Of finish, wall, the other car's wheel and its own wheel, only finish fires finishTrigger
      // and only the other car's collider fires carTrigger.
      foreach (var c in new[] { finish, wall, otherCarTrigger, ownTrigger }) forwarder.OnTriggerEnter2D(c);
      Assert.Equal((1, 1), (finished, carTriggers));

      var collisions = 0;
      var headHits = 0;
      car.collisions.subscribe(_ => collisions++);
      car.headHit.subscribe(_ => headHits++);
      // Both collisions count; only the one with the head as otherCollider counts as a head hit.
      car.OnCollisionEnter2D(new Collision2D { otherCollider = ownTrigger, collider = wall });
      car.OnCollisionEnter2D(new Collision2D { otherCollider = scene.head, collider = wall });
      Assert.Equal((2, 1), (collisions, headHits));
    }

    [Fact]
    public void fullTurnsInTheAirCountAsFlips() {
      started();
      // Eight quarter turns in the air, 90 to 720 degrees, make two full turns.
      for (var i = 1; i <= 8; i++) {
        car.body.rotation = i * 90;
        scene.step(DriveMode.Nothing, 0, onGround: false);
      }
      // Then 900, 1080 and 1260 degrees, on the ground only at 1080.
      for (var i = 1; i <= 3; i++) {
        car.body.rotation = 720 + i * 180;
        scene.step(DriveMode.Nothing, 0, onGround: i != 2);
      }
      // Then back to 900 in the air, one full turn the other way; the whole run is expected to
      // give (2, 1, true).
      for (var i = 1; i <= 4; i++) {
        car.body.rotation = 1260 - i * 90;
        scene.step(DriveMode.Nothing, 0, onGround: false);
      }
      Assert.Equal(new LevelCompletedAdvancedData(2, 1, true), car.toLevelCompletedData());
    }

    [Fact]
    public void wheelSpritesFollowTheirWheelsWithinReachUnlessLocked() {
      started();
      var sprites = car.maybePlayerCar.getOrThrow("no player car").sprites.GetComponentsInChildren<WheelSprite>();
      // Left wheel at y -0.8, right wheel pulled down to -3: the left sprite follows to -0.8, the
      // right one is expected to stop at -1.3.
      car.leftWheel.transform.localPosition = new Vector3(-1, -0.8f);
      car.rightWheel.transform.localPosition = new Vector3(1, -3f);
      car.LateUpdate();
      Assert.Equal((-0.8f, -1.3f), (sprites[0].transform.localPosition.y, sprites[1].transform.localPosition.y), new Tol());
      // With positions locked, the right sprite is expected at -0.5 despite its wheel at -3.
      Scene.set(car, "_wheelPositionsLocked", true);
      car.LateUpdate();
      Assert.Equal(-0.5f, sprites[1].transform.localPosition.y, 3);

      // A piston sprite with an anchor at (1, 0.5) and its wheel moved to (1.5, -0.2) is expected
      // at (1, 2.3); menu rotation by 30 turns only the wheel sprite.
      var piston = new GameObject().AddComponent<WheelPistonSprite>();
      piston.transform.localPosition = new Vector3(1, -0.5f);
      piston.anchor = new GameObject().transform;
      piston.anchor.localPosition = new Vector3(1, 0.5f);
      piston.init(car.rightWheel, car);
      car.rightWheel.transform.localPosition = new Vector3(1.5f, -0.2f);
      piston.onLateUpdate(false);
      Assert.Equal((1f, 2.3f), (piston.transform.localPosition.x, piston.transform.localPosition.y), new Tol());
      piston.rotateWheelsInMenu(30);
      sprites[0].rotateWheelsInMenu(30);
      Assert.Equal((0f, 30f), (piston.transform.localRotation.eulerAngles.z, sprites[0].transform.localRotation.eulerAngles.z), new Tol());
    }

    [Fact]
    public void engineSoundFollowsTheDriveModeAndSpeed() {
      started();
      var engine = car.maybePlayerCar.getOrThrow("no player car").carAudioPlayer.engine;
      // Idle expects volume 0.5, pitch 1, unmuted; forward raises them to 1 and about 1.65 and
      // starts playback.
      scene.step(DriveMode.Nothing, 0);
      Assert.Equal((0.5f, 1f, false), (engine.volume, engine.pitch, engine.mute));
      scene.step(DriveMode.AccelerateForward, 0);
      Assert.Equal((1f, 1.65f), (engine.volume, engine.pitch), new Tol());
      Assert.True(engine.isPlaying);
    }

    /// <summary>
    /// Two float pairs are equal when each item differs by less than 0.01; the constant hash keeps
    /// hashing from separating close pairs.
    /// </summary>
    class Tol : System.Collections.Generic.IEqualityComparer<(float, float)> {
      public bool Equals((float, float) a, (float, float) b) =>
        System.Math.Abs(a.Item1 - b.Item1) < 1e-2 && System.Math.Abs(a.Item2 - b.Item2) < 1e-2;
      public int GetHashCode((float, float) a) => 0;
    }
  }
}
