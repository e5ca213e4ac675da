/*
 * Abstract base for every car. It owns the main rigidbody, health, speed limits, boosts, trigger
 * streams and, for cars with visuals, the sprites and audio. init must run first. It sets up
 * health, builds the PlayerCar from init data, sets the center of mass, wires the finish and
 * car-contact trigger streams, and resets state. After that, updatePhysics runs each step. It
 * latches the start of driving, updates the incremental speed ceiling and calls the subclass hooks
 * updateTilt and updatePhysicsInner. Then it steps each CarComponent and signals onFixedUpdate.
 * LateUpdate then hands the last drive mode and wheel collision to the sprites.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using AdvancedInspector;
using Assets.Code.Cars;
using Assets.Code.Cars.assets;
using Assets.Code.Cars.components;
using Assets.Code.Cars.Customizable;
using Assets.Code.Models;
using Assets.Code.Screens.PlayScreen;
using com.beltelor.LORVARELLib.Components;
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using com.beltelor.LORVARELLib.unity_serialization;
using Assets.Code.Utils;
using JetBrains.Annotations;
using UnityEngine;
using com.beltelor.LORVARELLib.ResourceReference;
using Smooth.Pools;
using UnityEngine.Audio;
using UnityEngine.Serialization;
using Color = UnityEngine.Color;
using Random = UnityEngine.Random;
namespace Assets.Code {
  using com.beltelor.LORVARELLib.Reactive;
  [AdvancedInspector(true)]
  public abstract class BaseCar : MonoBehaviour, IMB_LateUpdate {
    #region Movement parameters

    [Help(HelpType.Info, "Set this to true only on simple cars. No trains, no cars with trailers/multiple parts")]
    [SerializeField] bool _canRevive;
    /// <summary>
    /// When true, startedDriving stays false until a drive mode other than Nothing arrives. When
    /// false, the first updatePhysics call starts driving.
    /// </summary>
    [SerializeField] bool breakAtStart;
    [SerializeField, NotNull, FormerlySerializedAs("body")] Rigidbody2D _body;
    [SerializeField, NotNull] Transform centerOfMass;

    [Group(MAX_SPEED), SerializeField] bool incrementalMaxSpeed;

    public UnityOptionFloat spritesScale = new UnityOptionFloat();
    public UnityOptionVector2 spritesOffset = new UnityOptionVector2();

    [SerializeField] protected float tiltStrength = 250f;
    [SerializeField] protected float maxTiltSpeed = 150f;
    
    protected bool flippedOver;
    [Group(MAX_SPEED)] public float maxSpeed = 20f;

    [SerializeField, Inspect("useIncrementalMaxSpeed"), Group(MAX_SPEED)]
    float startingMaxSpeed = 10f;

    [SerializeField, Inspect("useIncrementalMaxSpeed"), Group(MAX_SPEED)]
    float maxSpeedIncreasePerSecond = 5f;
    /// <summary>
    /// Each component gets fixedUpdate with the adjusted tilt after the car's own physics hook has
    /// run.
    /// </summary>
    [SerializeField] [NotNull] CarComponent[] carComponents = F.emptyArray<CarComponent>();

    protected bool _wheelPositionsLocked;

    /// <summary>
    /// This is the material the sprites had before the first setMaterial call. restoreMaterial puts
    /// it back.
    /// </summary>
    Material originalMaterial;

    public BaseCar.DriveMode driveModeForSounds { get; protected set; } = BaseCar.DriveMode.Nothing;

    [UsedImplicitly, Inspect, ReadOnly, Group(MAX_SPEED)]
    float currentVelocity { get { return body.velocity.magnitude; } }

    [NonSerialized] public bool materialChanged;

    public enum DriveMode : byte { AccelerateForward, AccelerateBackward, Nothing }
    public enum WheelieState : byte { NONE, FRONT, BACK }
    const string MAX_SPEED = "Max Speed";

    /// <summary>
    /// Exactly one pressed direction picks that direction. Both pressed, or neither, gives Nothing.
    /// For example, driveMode(true, true) returns Nothing.
    /// </summary>
    public static DriveMode driveMode(bool forwards, bool backwards) {
      return
        forwards ^ backwards ?
        forwards ? DriveMode.AccelerateForward : DriveMode.AccelerateBackward :
        DriveMode.Nothing;
    }

    #endregion

    /// <summary>
    /// Only a real player's car pushes onFixedUpdate.
    /// </summary>
    protected bool realPlayer;

    /// <summary>
    /// Stores the mode from the most recent step, read by LateUpdate for the sprites.
    /// </summary>
    protected DriveMode lastDriveMode = DriveMode.Nothing;

    public Rigidbody2D body => _body;

    #region Speed & max speed

    public const float baseMaxSpeed = 30;

    /// <summary>
    /// This is the ceiling that grows over time when incrementalMaxSpeed is on. init starts it at
    /// startingMaxSpeed.
    /// </summary>
    [Inspect, Group(MAX_SPEED), ReadOnly] float modifiedMaxSpeed;
    private bool useIncrementalMaxSpeed => incrementalMaxSpeed;
    public float calculatedMaxSpeed {
      get {
        // For example, maxSpeed 20 with an active 1.5 boost gives 30.
        var m = incrementalMaxSpeed ? modifiedMaxSpeed : maxSpeed;
        return m * calculatedBoost;
      }
    }
    #endregion

    #region Trigger events

    /// <summary>
    /// These placeholders are replaced in init by filtered streams, so read finishTrigger and
    /// carTrigger only after init.
    /// </summary>
    IObservable<Collider2D> _finishTrigger = new Subject<Collider2D>();
    IObservable<Collider2D> _carTrigger = new Subject<Collider2D>();
    protected readonly Subject<Collision2D> _collisions = new Subject<Collision2D>();
    readonly Subject<Unit> _onFixedUpdate = new Subject<Unit>();

    #endregion

    #region Pickups

    float boostSpeedMultiplier = 1f;
    /// <summary>
    /// float.MinValue means no boost is active before the first speedBoost call.
    /// </summary>
    float boostEndTime = float.MinValue;
    public float calculatedBoost {
      // For example, speedBoost(2, 3) called at time 10 gives 2 until time 13 and 1 after that.
      get { return boostEndTime > Time.time ? boostSpeedMultiplier : 1f; }
    }

    #endregion

    protected int lastWheelCollision;

    #region Public methods

    /// <summary>
    /// This is None when init received no CarInitData. In that case LateUpdate does nothing and
    /// setMaterial only logs an error.
    /// </summary>
    public Option<PlayerCar> maybePlayerCar { get; private set; }

    /// <summary>
    /// Only updatePhysics sets this, and only to true, so once driving starts it stays started,
    /// even across resetState.
    /// </summary>
    public bool startedDriving { get; private set; }
    
    public bool canRevive { get { return _canRevive; } }

    public IObservable<Collider2D> finishTrigger { get { return _finishTrigger; } }
    public IObservable<Collider2D> carTrigger { get { return _carTrigger; } }
    public IObservable<Collision2D> collisions { get { return _collisions; } }
    public IObservable<Unit> onFixedUpdate { get { return _onFixedUpdate; } }
    public bool wheelPositionsLocked { get { return _wheelPositionsLocked; } }

    public bool lost { get; set; }

    public virtual bool disableCarAudio { get { return false; } }

    public Option<Health> healthOpt { get; private set; }

    public struct Health {
      public readonly IRxRef<uint> currentHealth;
      public readonly Option<uint> maxHealth;
      public readonly uint startingHealth;
      
      public Health(IRxRef<uint> currentHealth, Option<uint> maxHealth, uint startingHealth) {
        this.currentHealth = currentHealth;
        this.maxHealth = maxHealth;
        this.startingHealth = startingHealth;
      }

      /// <summary>
      /// The signed change goes through addClamped and is then capped at maxHealth when one exists.
      /// For example, current 3, +5 and max 6 gives 6.
      /// </summary>
      public void addHealth(int hp) {
        var curHP = currentHealth.value.addClamped(hp);
        foreach (var maxHp in maxHealth) {
          if (curHP > maxHp) curHP = maxHp;
        }
        currentHealth.value = curHP;
      }

      public void reset() => currentHealth.value = startingHealth;
    }

    public void updatePhysics(DriveMode driveMode, float tilt = 0) {
      driveModeForSounds = driveMode;
      // startedDriving must be latched before the hooks run, because subclasses read it to
      // suppress tilt and to hold wheels at the start.
      if (driveMode != DriveMode.Nothing || !breakAtStart) {
        startedDriving = true;
      }
      // Worked example: startingMaxSpeed 10, maxSpeed 20, increase 5 per second, fixed step 0.02.
      // At speed 9.5 the ceiling stays 10, then grows to 10.1 because 10.5 ≥ 10. If the car slows
      // to 3, the ceiling falls back toward speed + 1, but never below 10.
      if (incrementalMaxSpeed) {
        modifiedMaxSpeed = Mathf.Max(modifiedMaxSpeed, startingMaxSpeed);
        var speed = body.velocity.magnitude;
        modifiedMaxSpeed = Mathf.Min(modifiedMaxSpeed, Mathf.Max(speed + 1, startingMaxSpeed));
        // The ceiling grows only under drive input and only while the car is within 1 of it, and
        // it never exceeds maxSpeed.
        if (driveMode != DriveMode.Nothing && speed + 1 >= modifiedMaxSpeed) 
          modifiedMaxSpeed = Mathf.Min(modifiedMaxSpeed + Time.fixedDeltaTime * maxSpeedIncreasePerSecond, maxSpeed);
      }

      var newTilt = updateTilt(tilt);
      updatePhysicsInner(driveMode, newTilt);

      foreach (var carComp in carComponents) {
        carComp.fixedUpdate(newTilt);
      }
      
      if (realPlayer) _onFixedUpdate.push(Unit.instance);
      // Saved last, so LateUpdate sees the mode this step actually used.
      lastDriveMode = driveMode;
    }

    protected virtual void updatePhysicsInner(DriveMode driveMode, float tilt) {}

    protected virtual float updateTilt(float tilt) { return tilt; }

    /// <summary>
    /// Torque is added only while angular velocity is still below the cap in that direction. For
    /// example, tilt 1, strength 250 and cap 150: at 100 it adds torque 250, and at 160 it adds
    /// nothing. A tilt of zero adds nothing.
    /// </summary>
    protected static void handleTilt(float tilt, float tiltStrength, float maxTiltSpeed, Rigidbody2D body, bool allowPositiveTilt = true, bool allowNegativeTilt = true) {
      if (tilt > 0) {
        if (allowPositiveTilt && body.angularVelocity < maxTiltSpeed) {
          body.AddTorque(tilt * tiltStrength);
        }
      } else if (tilt < 0) {
        if (allowNegativeTilt && body.angularVelocity > -maxTiltSpeed) {
          body.AddTorque(tilt * tiltStrength);
        }
      }
    }

    public void LateUpdate() {
      if (maybePlayerCar.isSome) {
        // Read directly because isSome was checked on the line above.
        var playerCar = maybePlayerCar.__unsafeGetValue;
        playerCar.sprites.lateUpdate(wheelPositionsLocked, playerCar.carAudioPlayer, lastDriveMode, lastWheelCollision);
      }
    }

    public void setMaterial(Material mat) {
      materialChanged = true;
      setMaterialInner(mat);
    }

    void setMaterialInner(Material mat) {
      if (maybePlayerCar.isSome) {
        var playerCar = maybePlayerCar.__unsafeGetValue;
        // The pooled list goes back to the pool when the using block disposes it.
        using (var spriteRenderers = ListPool<SpriteRenderer>.Instance.BorrowDisposable())
        {
          playerCar.sprites.GetComponentsInChildren(spriteRenderers.value);
          foreach (var spriteRenderer in spriteRenderers.value)
          {
            // Only the first renderer's material is kept, and only while none is stored, so
            // repeated setMaterial calls keep the pre-change material.
            if (!originalMaterial)
            {
              originalMaterial = spriteRenderer.sharedMaterial;
            }
            spriteRenderer.sharedMaterial = mat;
          }
        }
      }
      else {
        Log.d.error(LogEntry.tags_(
          $"Called {nameof(setMaterialInner)} on a car which has no {nameof(PlayerCar)}!",
          ImmutableArray.Create(F.t("car", name)),
          default(Option<Backtrace>),
          null
        ));
      }
    }

    /// <summary>
    /// Does nothing when no original material was captured. Otherwise it clears materialChanged and
    /// reapplies the stored material to every sprite.
    /// </summary>
    public void restoreMaterial() {
      if (originalMaterial) {
        materialChanged = false;
        setMaterialInner(originalMaterial);
      }
    }

    /// <summary>
    /// Health goes back to its starting value, and every Rigidbody2D under the body stops moving.
    /// startedDriving, the speed ceiling and any boost are left as they are.
    /// </summary>
    public virtual void resetState()  {
      foreach (var h in healthOpt) h.reset();
      lastWheelCollision = 0;
      flippedOver = false;
      lost = false;
      foreach (var rb in body.gameObject.GetComponentsInChildren<Rigidbody2D>()) {
        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0;
      }
    }
    #endregion

    public float getCurrentSpeedRatio() {
      // For example, speed 15 with a limit of 30 gives 0.5. Any speed above the limit gives 1.
      return Mathf.Clamp01(body.velocity.magnitude / calculatedMaxSpeed);
    }

    /// <summary>
    /// A new boost replaces any active one, multiplier and end time alike; boosts do not stack.
    /// </summary>
    public void speedBoost(float speedMultiplier, float boostDuration) {
      boostSpeedMultiplier = speedMultiplier;
      boostEndTime = Time.time + boostDuration;
    }

    public void setGravityScale(float gravity) {
      // The borrowed list is released by hand after use. GetComponentsInChildren also returns this
      // object's own rigidbodies.
      var rbs = ListPool<Rigidbody2D>.Instance.Borrow();
      GetComponentsInChildren(rbs);
      foreach (var r in rbs) r.gravityScale = gravity;
      ListPool<Rigidbody2D>.Instance.Release(rbs);
    }

    #region Init

    /// <summary>
    /// resetState runs last, after health has been created, so the current health it resets already
    /// exists.
    /// </summary>
    public virtual void init(
      bool realPlayer, Option<WorldBinding.PlayerHp> startingHealth, Option<CarInitData> carInitData, LevelNumber levelNumber
    ) {
      this.realPlayer = realPlayer;
      // Current health and the reset value both start at the given hp.
      healthOpt = startingHealth.map(hp => new Health(RxRef.a(hp.hp), hp.maxHP, hp.hp));
      maybePlayerCar = carInitData.map(createPlayerCar);
      body.centerOfMass = centerOfMass.localPosition;
      var triggers = (
        GetComponent<OnTriggerEnter2DForwarder>() ??
        gameObject.AddComponent<OnTriggerEnter2DForwarder>()
      ).trigger;
      _finishTrigger = triggers.filter(c => c.isTrigger && c.CompareTag("Finish"));
      // Matches trigger colliders belonging to another car's hierarchy and leaves out this car's
      // own colliders.
      _carTrigger = triggers.filter(c => {
        var other = c.GetComponentInParent<BaseCar>();
        return c.isTrigger && other && other != this;
      });
      modifiedMaxSpeed = startingMaxSpeed;
      resetState();
    }

    /// <summary>
    /// Level-specific car setup. The sprite prefab and asset loader are read through carBinding,
    /// not stored separately.
    /// </summary>
    public struct CarLevelInitData : IEquatable<CarLevelInitData> {
      public readonly CarBinding carBinding;
      public CarSprites carSpritesPrefab { get { return carBinding.sprites; } }
      public readonly CarSprites.PartsForSingleCar carParts;
      public IAssetLoader<CarAssetsSO> carAssetsLoader { get { return carBinding.assetLoader.strict; } }
      public readonly CarAudioDataSO defaultCarDriveAudio;

      public CarLevelInitData(
        CarBinding carBinding, 
        CarSprites.PartsForSingleCar carParts, 
        CarAudioDataSO defaultCarDriveAudio
      ) {
        this.carBinding = carBinding;
        this.carParts = carParts;
        this.defaultCarDriveAudio = defaultCarDriveAudio;
      }

      public override string ToString() => $"CarLevelInitData(carBinding: {carBinding}, carParts: {carParts}, defaultCarDriveAudio: {defaultCarDriveAudio})";
      /// <summary>
      /// Folds the fields together by multiplying by 397 and XOR-ing. A null reference counts as 0,
      /// and unchecked lets the product wrap.
      /// </summary>
      public override int GetHashCode() {
        unchecked {
          var hashCode = carBinding == null ? 0 : carBinding.GetHashCode();
          hashCode = (hashCode * 397) ^ carParts.GetHashCode();
          hashCode = (hashCode * 397) ^ (defaultCarDriveAudio == null ? 0 : defaultCarDriveAudio.GetHashCode());
          return hashCode;
        }
      }
      public bool Equals(CarLevelInitData other) {
        return carBinding.Equals(other.carBinding) && carParts.Equals(other.carParts) &&
               defaultCarDriveAudio.Equals(other.defaultCarDriveAudio);
      }
      public override bool Equals(object obj) {
        return obj != null && obj is CarLevelInitData && Equals((CarLevelInitData) obj);
      }
      public static bool operator ==(CarLevelInitData left, CarLevelInitData right) {
        return left.Equals(right);
      }
      public static bool operator !=(CarLevelInitData left, CarLevelInitData right) {
        return !left.Equals(right);
      }
    }

    /// <summary>
    /// Full car setup: level data plus the audio mixer group and the material factory used to spawn
    /// sprite parts.
    /// </summary>
    public struct CarInitData : IEquatable<CarInitData> {
      public readonly CarLevelInitData levelInitData;
      public readonly AudioMixerGroup audio;
      public readonly CarMaterialFactory carMaterialFactory;

      public CarInitData(
        CarLevelInitData levelInitData, AudioMixerGroup audio,
        CarMaterialFactory carMaterialFactory
      ) {
        this.levelInitData = levelInitData;
        this.audio = audio;
        this.carMaterialFactory = carMaterialFactory;
      }

      public override string ToString() => $"CarInitData(levelInitData: {levelInitData}, audio: {audio}, carMaterialFactory: {carMaterialFactory})";
      public override int GetHashCode() {
        unchecked {
          var hashCode = levelInitData.GetHashCode();
          hashCode = (hashCode * 397) ^ (audio == null ? 0 : audio.GetHashCode());
          hashCode = (hashCode * 397) ^ (carMaterialFactory != null ? carMaterialFactory.GetHashCode() : 0);
          return hashCode;
        }
      }
      public bool Equals(CarInitData other) {
        return levelInitData.Equals(other.levelInitData) && audio.Equals(other.audio) &&
               carMaterialFactory.Equals(other.carMaterialFactory);
      }
      public override bool Equals(object obj) {
        return obj != null && obj is CarInitData && Equals((CarInitData) obj);
      }
      public static bool operator ==(CarInitData left, CarInitData right) {
        return left.Equals(right);
      }
      public static bool operator !=(CarInitData left, CarInitData right) {
        return !left.Equals(right);
      }
    }

    /// <summary>
    /// Visual and audio parts of a car that was given init data.
    /// </summary>
    public struct PlayerCar : IEquatable<PlayerCar> {
      public readonly CarSprites sprites;
      public readonly CarAssetsSO assetsSo;
      public readonly CarAudioPlayer carAudioPlayer;

      public PlayerCar(CarSprites sprites, CarAssetsSO assetsSo, CarAudioPlayer carAudioPlayer) {
        this.sprites = sprites;
        this.assetsSo = assetsSo;
        this.carAudioPlayer = carAudioPlayer;
      }

      public override string ToString() => $"PlayerCar(sprites: {sprites}, assetsSo: {assetsSo}, carAudioPlayer: {carAudioPlayer})";
      public override int GetHashCode() {
        unchecked {
          var hashCode = sprites == null ? 0 : sprites.GetHashCode();
          hashCode = (hashCode * 397) ^ (assetsSo == null ? 0 : assetsSo.GetHashCode());
          hashCode = (hashCode * 397) ^ (carAudioPlayer != null ? carAudioPlayer.GetHashCode() : 0);
          return hashCode;
        }
      }
      public bool Equals(PlayerCar other) {
        return sprites.Equals(other.sprites) && assetsSo.Equals(other.assetsSo) &&
               carAudioPlayer.Equals(other.carAudioPlayer);
      }
      public override bool Equals(object obj) {
        return obj != null && obj is PlayerCar && Equals((PlayerCar) obj);
      }
      public static bool operator ==(PlayerCar left, PlayerCar right) {
        return left.Equals(right);
      }
      public static bool operator !=(PlayerCar left, PlayerCar right) {
        return !left.Equals(right);
      }
    }

    struct PlayerCarArgs {
      public CarInitData data;
    }

    /// <summary>
    /// Loads the car assets synchronously and uses their custom drive audio when present, falling
    /// back to the level's default. It then builds the sprites.
    /// </summary>
    PlayerCar createPlayerCar(CarInitData data) {
      var args = new PlayerCarArgs {data = data};

      var assetsSo = args.data.levelInitData.carAssetsLoader.loadSync();
      var carAudioPlayer = new CarAudioPlayer(this, args.data.audio, assetsSo.maybeCustomCarAudio.getOrElse(args.data.levelInitData.defaultCarDriveAudio));

      return new PlayerCar(createSprites(ref args), assetsSo, carAudioPlayer);
    }

    /// <summary>
    /// Instantiates the sprite prefab, spawns its parts with no layer override and binds them to
    /// this car.
    /// </summary>
    CarSprites createSprites(ref PlayerCarArgs args) {
      var levelInitData = args.data.levelInitData;
      var sprites = Instantiate(levelInitData.carSpritesPrefab);
      sprites.spawnCarParts(new CarSprites.LoaderArgs(levelInitData.carParts, F.none<UnityLayer>(), args.data.carMaterialFactory));
      sprites.init(this);
      return sprites;
    }

    #endregion

  }
}
