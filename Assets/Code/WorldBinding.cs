/*
 * Holds one game world's configuration as a Unity component: its prefix and scene name, purchase
 * data, screen prefabs, styles, sprites, camera, physics, sound, health and achievement settings,
 * plus an optional description of levels assembled from blocks. Most serialized fields are private
 * and exposed through read-only properties, and several hold Option wrappers so that unset values
 * read as None. Level scene labels are built from sceneName, a level number and levelIndexOffset;
 * achievements are matched by a level number that is parsed from each entry's scene name when init
 * runs. The world's cars are loaded lazily from a generated resource and cached only while the
 * application is playing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using AdvancedInspector;
using Assets.Code.Cars;
using Assets.Code.Cars.assets;
using Assets.Code.Models;
using Assets.Code.Screens;
using Assets.Code.Screens.PlayUI;
using Code.LevelBlocks;
using com.beltelor.LORVARELGame;
using com.beltelor.LORVARELGame.LocalNotifications;
using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELLib.Collection;
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Data.scenes;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.ResourceReference;
using com.beltelor.LORVARELLib.unity_serialization;
using com.beltelor.LORVARELLib.Utilities;
using com.beltelor.LORVARELLib.validations;
using com.beltelor.LORVARELLib.Logger;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Serialization;
using Application = UnityEngine.Application;
using Object = UnityEngine.Object;
using Option = com.beltelor.LORVARELLib.Functional.Option;

namespace Assets.Code {
  [AdvancedInspector(true)]
  public class WorldBinding : MonoBehaviour, IMB_OnValidate {
    /// <summary>
    /// Achievment.description switches over every member, so a new member needs a case there or
    /// description throws ArgumentOutOfRangeException; STAR is the only type whose value is hidden
    /// and ignored.
    /// </summary>
    public enum AchievementType {
      TIME,
      STAR,
      BACKFLIPS,
      FRONTFLIPS
    }

    public enum CameraSpeedZoomMode : byte {
      [UsedImplicitly] Normal, OnlyX
    }

    /// <summary>
    /// Non-generic subclass of UnityOption so that Unity can serialize the field; the parameterless
    /// constructor is there for deserialization.
    /// </summary>
    [Serializable]
    public class UnityOptionBackgroundColors : UnityOption<BackgroundColors> {
      [PublicAPI]
      public UnityOptionBackgroundColors() { }
      [PublicAPI]
      public UnityOptionBackgroundColors(Option<BackgroundColors> value) : base(value) { }
    }

    [Serializable]
    public class BackgroundColors {
      public Color blackBackgroundColor = new Color(1f, 1f, 1f, 0.6f);
      public Color whiteBackgroundColor = Color.white;
    }

    /// <summary>
    /// Value pair of current health and an optional cap, produced by playerStartingHp; equality
    /// compares both parts.
    /// </summary>
    public struct PlayerHp : IEquatable<PlayerHp> {
      public readonly uint hp;
      public readonly Option<uint> maxHP;

      public PlayerHp(uint hp, Option<uint> maxHP) {
        this.hp = hp;
        this.maxHP = maxHP;
      }
      public override string ToString() => $"PlayerHp(hp: {hp}, maxHP: {maxHP})";

      /// <summary>
      /// Multiply-xor hash over both fields; unchecked lets the multiplication wrap instead of
      /// throwing, and hp above int.MaxValue wraps to a negative int when cast.
      /// </summary>
      public override int GetHashCode() {
        unchecked {
          var hashCode = 0;
          hashCode = hashCode*397 ^ (int)hp;
          hashCode = hashCode*397 ^ maxHP.GetHashCode();
          return hashCode;
        }
      }

      public bool Equals(PlayerHp other) => hp == other.hp && maxHP.Equals(other.maxHP);
      public override bool Equals(object obj) {
        if (ReferenceEquals(null, obj)) return false;
        return obj is PlayerHp && Equals((PlayerHp) obj);
      }

      public static bool operator ==(PlayerHp left, PlayerHp right) => left.Equals(right);
      public static bool operator !=(PlayerHp left, PlayerHp right) => !left.Equals(right);
    }

    /// <summary>
    /// Used as sceneName whenever the custom scene name is off, so it also becomes the start of
    /// every level label built by getLevelLabel.
    /// </summary>
    [SerializeField, NotNull, Inspect(InspectorLevel.Advanced), Help(HelpType.Error, @"This should never be changed after first release.")]
    [UniqueValue("World prefix")] string _prefix;

    [Inspect, ReadOnly]
    [Help(HelpType.Info, "Prefix can be edited in advanced mode.\nIt is used in analytics and playerPrefs.")]
    public string prefix => _prefix;

    [SerializeField]
    bool useCustomSceneName;
    /// <summary>
    /// Drives the Inspect condition on _sceneName, so the custom name is only shown in the
    /// inspector while useCustomSceneName is on.
    /// </summary>
    bool customSceneNameEnabled => useCustomSceneName;

    [SerializeField, NotNull, Inspect(nameof(customSceneNameEnabled))] string _sceneName;

    /// <summary>
    /// Example: useCustomSceneName false and prefix "Desert" gives "Desert"; switched on,
    /// _sceneName is returned instead, even if it is empty.
    /// </summary>
    [Inspect, ReadOnly]
    public string sceneName => useCustomSceneName ? _sceneName : prefix;

    [SerializeField, NotNull, FormerlySerializedAs("levelsFromBlocks")]
    LevelsFromBlocksOpt _levelsFromBlocks;

    public LevelsFromBlocksOpt levelsFromBlocks => _levelsFromBlocks;

    [SerializeField, NotNull, FormerlySerializedAs("iapData")]
    PermanentIAP _iapData;

    public PermanentIAP iapData => _iapData;

    [SerializeField, NotNull] NotificationTextsLists localNotificationTexts;

    [SerializeField, NotNull, FormerlySerializedAs("finishScreenPrefab")]
    LevelFinishedScreenBase _finishScreenPrefab;

    public LevelFinishedScreenBase finishScreenPrefab => _finishScreenPrefab;

    [UsedImplicitly, Inspect]
    void inspectorPrintTitleToConsole() => Log.d.info(
      $"world: {name}, title: {iapData.defaultLanguageListing.title}"
    );

    public NotificationTexts notificationTexts =>
      localNotificationTexts.randomLocalNotificationText(
        "New world unlocked!", "Click on me and see it now."
      );

    [SerializeField, NotNull, FormerlySerializedAs("levelSelectScreenPrefab")]
    LevelSelectScreen _levelSelectScreenPrefab;

    public LevelSelectScreen levelSelectScreenPrefab => _levelSelectScreenPrefab;

    [SerializeField, NotNull, FormerlySerializedAs("carSelectScreenPrefab")]
    CarSelectScreenBase _carSelectScreenPrefab;

    public CarSelectScreenBase carSelectScreenPrefab => _carSelectScreenPrefab;

    [SerializeField, NotNull, FormerlySerializedAs("playUIPrefab")]
    PlayUI _playUIPrefab;

    public PlayUI playUIPrefab => _playUIPrefab;

    [SerializeField, NotNull, FormerlySerializedAs("worldTextStyle"), FormerlySerializedAs("worldButtonTextStyle")]
    GraphicStyle _worldButtonTextStyle;

    public GraphicStyle worldButtonTextStyle => _worldButtonTextStyle;

    [SerializeField, NotNull, FormerlySerializedAs("levelButtonStyle"), FormerlySerializedAs("LBTextStyle"),
      FormerlySerializedAs("LevelNumberStyle"), FormerlySerializedAs("levelNumberStyle")]
    GraphicStyle _levelNumberStyle;

    public GraphicStyle levelNumberStyle => _levelNumberStyle;

    [SerializeField, FormerlySerializedAs("lockColor"), FormerlySerializedAs("worldButtonLockEffectColor")]
    Color _worldButtonLockEffectColor;

    public Color worldButtonLockEffectColor => _worldButtonLockEffectColor;

    [SerializeField]
    bool useTiltControlsColor = true;

    /// <summary>
    /// Shown in the inspector only while useTiltControlsColor is true, through
    /// tiltControlsColorsBeingUsed.
    /// </summary>
    [Inspect("tiltControlsColorsBeingUsed")]
    [SerializeField, FormerlySerializedAs("tiltControlsColor")]
    Color _tiltControlsColor;

    // Background in main menu
    [SerializeField, FormerlySerializedAs("backgroundImageColorInMenu")]
    Color _backgroundImageColorInMenu = Color.white;

    /// <summary>
    /// Defaults to Some, holding the BackgroundColors field defaults, so a newly added component
    /// already has background colors set.
    /// </summary>
    [SerializeField, NotNull, FormerlySerializedAs("backgroundColors")]
    UnityOptionBackgroundColors _backgroundColors = new UnityOptionBackgroundColors(F.some(new BackgroundColors()));

    public UnityOptionBackgroundColors backgroundColors => _backgroundColors;

    [SerializeField, NotNull, FormerlySerializedAs("tricksGraphicStyleOpt")]
    UnityOptionGraphicStyle _tricksGraphicStyleOpt;

    public UnityOptionGraphicStyle tricksGraphicStyleOpt => _tricksGraphicStyleOpt;

    [SerializeField, NotNull, FormerlySerializedAs("backgroundEither")]
    WorldBackgroundBinding _backgroundEither;

    public WorldBackgroundBinding backgroundEither => _backgroundEither;

    [SerializeField, NotNull, FormerlySerializedAs("levelButtonImage")]
    Sprite _levelButtonImage;

    public Sprite levelButtonImage => _levelButtonImage;

    [SerializeField, NotNull, FormerlySerializedAs("worldButton")]
    Sprite _worldButton;

    public Sprite worldButton => _worldButton;

    /// <summary>
    /// The Range attribute limits the inspector slider to 1 through 12; unlockedCarCount returns
    /// the value unchanged.
    /// </summary>
    [SerializeField, FormerlySerializedAs("unlockedCars"), Range(1f, 12f)]
    int _unlockedCars = 4;

    [SerializeField, NotNull, FormerlySerializedAs("playIcon")]
    Sprite _playIcon;

    public Sprite playIcon => _playIcon;

    [CanBeNull, SerializeField, FormerlySerializedAs("optionalPlayIconWorldSelect")]
    Sprite _optionalPlayIconWorldSelect;

    public Option<Sprite> optionalPlayIconWorldSelect =>
      _optionalPlayIconWorldSelect.opt();

    [SerializeField, NotNull, FormerlySerializedAs("lockIcon")]
    Sprite _lockIcon;

    public Sprite lockIcon => _lockIcon;

    [CanBeNull, SerializeField, FormerlySerializedAs("lockIconLevelSelect")]
    Sprite _optionalLockIconLevelSelect;

    public Option<Sprite> optionalLockIconLevelSelect =>
      _optionalLockIconLevelSelect.opt();
    
    /// <summary>
    /// Falls back to the regular playIcon when no world-select icon was assigned.
    /// </summary>
    public Sprite worldSelectPlayIcon =>
      optionalPlayIconWorldSelect.getOrElse(playIcon);

    [SerializeField, NotNull, FormerlySerializedAs("terrain")]
    Ferr2DT_TerrainMaterial _menuGroundTerrain;

    public Ferr2DT_TerrainMaterial menuGroundTerrain => _menuGroundTerrain;

    [SerializeField, NotNull, FormerlySerializedAs("customCar"), FormerlySerializedAs("carPhysics")]
    BaseCar _carPhysics;

    public BaseCar carPhysics => _carPhysics;

    [SerializeField] Vector3 _cameraOffset = new Vector3(7, 0);

    [SerializeField] Vector3 _menuCameraPosition = new Vector3(0, 0, -20);
    [SerializeField, FormerlySerializedAs("carZ")] float _carZ;
    [SerializeField, FormerlySerializedAs("gravity")] float _gravity = -15;
    [SerializeField, FormerlySerializedAs("advancedMode")] bool _advancedMode;
    [SerializeField, FormerlySerializedAs("alwaysUnlocked")] bool _alwaysUnlocked;

    [SerializeField, FormerlySerializedAs("initialCameraZoom")]
    float _initialCameraZoom = -28.3f;

    public float cameraSpeedZoom = 0.3f;
    public float cameraZoomChangeSpeed = 5.0f;
    public float cameraMoveChangeSpeed = 100000.0f;
    public float cameraFarClip = 1210.0f;
    public bool enableCameraShake = true;

    [SerializeField, FormerlySerializedAs("cameraSpeedZoomMode")]
    CameraSpeedZoomMode _cameraSpeedZoomMode;

    #region Music

    const string GROUP_SOUNDS = "Sounds";

    [FormerlySerializedAs("backgroundAudioGroup"), FormerlySerializedAs("_backgroundAudioGroup"), SerializeField, Group(GROUP_SOUNDS), CanBeNull]
    AudioMixerGroup _optionalBackgroundAudioGroup;

    [FormerlySerializedAs("_defaultAMSnapshot"), SerializeField, Group(GROUP_SOUNDS), CanBeNull]
    AudioMixerSnapshot _optionalDefaultAMSnapshot;

    [FormerlySerializedAs("backgroundMusic"), SerializeField, Group(GROUP_SOUNDS), NotNull]
    UnityOptionAudioClip _backgroundMusic;

    public UnityOptionAudioClip backgroundMusic => _backgroundMusic;

    /// <summary>
    /// Only shown in advanced mode, and init only parses these entries in advanced mode as well.
    /// </summary>
    [Inspect("isAdvanced"), SerializeField, NotNull]
    List<LevelAchievments> achievements;

    /// <summary>
    /// Added to the level number in every label from getLevelLabel, so a world's labels can
    /// continue another world's numbering.
    /// </summary>
    [SerializeField]
    int levelIndexOffset;

    /// <summary>
    /// When this holds a value, playerStartingHp returns Some and players have health; when it is
    /// None, health is off.
    /// </summary>
    [SerializeField, NotNull, Help(HelpType.Info, @"If this is set, players have health in game.")]
    UnityOptionInt _playerStartingHp;

    [SerializeField, Group(GROUP_SOUNDS), NotNull]
    CarAudioSickDataSOOption _sickCarAudioData;

    public Option<SickCarAudioData> sickCarAudioData => _sickCarAudioData;

    /// <summary>
    /// Shown only when a starting HP is set, since the cap has no effect without one.
    /// </summary>
    [SerializeField, NotNull, Inspect(nameof(displayMaxHp))]
    UnityOptionInt _playerMaxHp;

    bool displayMaxHp => _playerStartingHp.isSome;

    #endregion

    [FormerlySerializedAs("numberOfLevels"), SerializeField]
    int _numberOfLevels = 12;

    /// <summary>
    /// If levels come from blocks, the count is the length of their levels array and
    /// _numberOfLevels is ignored; example: five block levels gives 5 even with the default 12.
    /// </summary>
    public int numberOfLevels {
      get {
        var o = _levelsFromBlocks.value;
        return o.map(lb => lb.levels.Length).getOrElse(_numberOfLevels);
      }
    }

    /// <summary>
    /// Lazy so the loader is not built until first use; the path comes from iapData.uniqueId.
    /// </summary>
    [HideInInspector]
    public readonly LazyVal<IAssetLoader<CarsGroup>> carsGroupLoader;

    /// <summary>
    /// The lambda reads iapData only when the lazy value is first forced, after Unity has filled in
    /// serialized fields; reading it in the constructor itself would see the field before
    /// deserialization.
    /// </summary>
    protected WorldBinding() {
      carsGroupLoader = F.lazy<IAssetLoader<CarsGroup>>(() => 
        new AssetLoader<CarsGroup>(iapData.uniqueId, "World Cars", BuildPaths.GENERATED_RESOURCES_DIR / "World Cars")
      );
    }

    /// <summary>
    /// Loads the generated cars group synchronously on every access and throws, naming the world
    /// and resource path, if it holds no cars.
    /// </summary>
    NonEmpty<ImmutableList<CarBinding>> cars__UNCACHED =>
      carsGroupLoader.strict.loadSync().cars.ToImmutableList().toNonEmpty()
      .getOrThrow(
        $"Generated car list should not be empty for world {name} @ {carsGroupLoader.strict.assetRuntimeResourcePath}!"
      );

    /// <summary>
    /// Play-mode cache for cars; once set it is never cleared for the life of this instance.
    /// </summary>
    NonEmpty<ImmutableList<CarBinding>>? __cars;

    /// <summary>
    /// While playing, the first load is stored in __cars and reused; outside play mode each access
    /// loads the asset again.
    /// </summary>
    public NonEmpty<ImmutableList<CarBinding>> cars => 
      Application.isPlaying
      ? (__cars ?? (__cars = cars__UNCACHED)).Value
      : cars__UNCACHED;

    public int unlockedCarCount => _unlockedCars;

    public Color tiltControlsColor => _tiltControlsColor;

    public bool tiltControlsColorsBeingUsed => useTiltControlsColor;

    public Color backgroundImageColorInMenu => _backgroundImageColorInMenu;

    public Vector3 cameraOffset => _cameraOffset;
    public Vector3 menuCameraPosition => _menuCameraPosition;
    public float carZ => _carZ;
    public float gravity => _gravity;
    public bool advancedMode => _advancedMode;
    public bool alwaysUnlocked => _alwaysUnlocked;
    public float initialCameraZoom => _initialCameraZoom;

    public CameraSpeedZoomMode cameraSpeedZoomMode => _cameraSpeedZoomMode;

    public Option<AudioMixerGroup> backgroundAudioGroup => F.opt(_optionalBackgroundAudioGroup);

    /// <summary>
    /// A starting HP below 1 is logged as an error and raised to 1; example: 0 becomes PlayerHp(1,
    /// max), with max being None when no cap is set.
    /// </summary>
    public Option<PlayerHp> playerStartingHp =>
      _playerStartingHp.value.map(hp => {
        if (hp < 1) {
          Log.d.error($"{nameof(playerStartingHp)} for {name} is less than 1!");
          hp = 1;
        }

        var playerMaxHp = _playerMaxHp.value;

        return new PlayerHp((uint) hp, playerMaxHp.map(i => (uint) i));
      });

    public Option<AudioMixerSnapshot> defaultAMSnapshot => F.opt(_optionalDefaultAMSnapshot);

    bool isAdvanced => advancedMode;

    /// <summary>
    /// Matches on levelNumber, which stays -2 until init parses it, so before init no entry
    /// matches; a miss logs a warning and returns a new empty LevelAchievments that is not added to
    /// the list.
    /// </summary>
    public LevelAchievments getAchievements(LevelId levelId) {
      return
        achievements.find(a => a.levelNumber == (LevelNumber) levelId)
        .getOrElse(() => {
          if (Log.d.isWarn()) Log.d.warn($"No achievements for {levelId}!");
          return new LevelAchievments();
        });
    }

    /// <summary>
    /// Example: sceneName "Desert", level 3 and levelIndexOffset 10 give the label "Desert Level
    /// 13".
    /// </summary>
    public SceneName getLevelLabel(LevelNumber level) => new SceneName($"{sceneName} Level {level.value + levelIndexOffset}");

    /// <summary>
    /// Yields lazily for levels 1 through numberOfLevels inclusive, and numberOfLevels is read
    /// again on each loop check; a count of zero or less yields nothing.
    /// </summary>
    public IEnumerable<SceneName> getAllLevelLabels() {
      for (var i = 1; i <= numberOfLevels; i++) yield return getLevelLabel(new LevelNumber(i));
    }

    /// <summary>
    /// Defaults to Some with no background prefab and the shadow shown.
    /// </summary>
    [SerializeField, NotNull]
    UnityOptionCustomizationBackgroundData _customizationBackgroundData = new UnityOptionCustomizationBackgroundData(
      new CustomizationBackgroundData(
        new UnityOptionGameObject(F.none<GameObject>()),
        true
      ).some()
    );

    public UnityOptionCustomizationBackgroundData customizationBackgroundData => _customizationBackgroundData;

    /// <summary>
    /// Settings for the customization screen's background: an optional prefab and whether a shadow
    /// is drawn.
    /// </summary>
    [Serializable]
    public class CustomizationBackgroundData : IEquatable<CustomizationBackgroundData> {
      [SerializeField, NotNull]
      UnityOptionGameObject _customizationScreenBackgroundPrefab;

      public UnityOptionGameObject customizationScreenBackgroundPrefab => _customizationScreenBackgroundPrefab;

      [SerializeField]
      bool _showCustomizationShadow = true;

      public bool showCustomizationShadow => _showCustomizationShadow;

      public CustomizationBackgroundData(
        UnityOptionGameObject _customizationScreenBackgroundPrefab,
        bool _showCustomizationShadow
      ) {
        this._customizationScreenBackgroundPrefab = _customizationScreenBackgroundPrefab;
        this._showCustomizationShadow = _showCustomizationShadow;
      }

      #region Equals

      public override string ToString() =>
        $"{nameof(CustomizationBackgroundData)}(" +
        $"{nameof(_customizationScreenBackgroundPrefab)}: {_customizationScreenBackgroundPrefab}, " +
        $"{nameof(_showCustomizationShadow)}: {_showCustomizationShadow})";

      /// <summary>
      /// Same multiply-xor hash as PlayerHp; a null prefab option contributes 0.
      /// </summary>
      public override int GetHashCode() {
        unchecked {
          var hashCode = 0;
          hashCode = hashCode*397 ^ (_customizationScreenBackgroundPrefab == null ? 0 : _customizationScreenBackgroundPrefab.GetHashCode());
          hashCode = hashCode*397 ^ _showCustomizationShadow.GetHashCode();
          return hashCode;
        }
      }
      /// <summary>
      /// Equal when the prefab options are equal and both shadow flags match.
      /// </summary>
      public bool Equals(CustomizationBackgroundData other) =>
        _customizationScreenBackgroundPrefab.Equals(other._customizationScreenBackgroundPrefab) &&
        _showCustomizationShadow.Equals(other._showCustomizationShadow);

      /// <summary>
      /// Returns true at once for the same instance and false for null or any other type before
      /// comparing fields.
      /// </summary>
      public override bool Equals(object obj) {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        return obj is CustomizationBackgroundData && Equals((CustomizationBackgroundData) obj);
      }
      /// <summary>
      /// Uses the static object.Equals, which handles null operands before calling the virtual
      /// Equals, so comparing against null does not throw.
      /// </summary>
      public static bool operator ==(CustomizationBackgroundData left, CustomizationBackgroundData right) =>
        Equals(left, right);
      public static bool operator !=(CustomizationBackgroundData left, CustomizationBackgroundData right) =>
        !Equals(left, right);

      #endregion
    }

    [Serializable]
    public class UnityOptionCustomizationBackgroundData : UnityOption<CustomizationBackgroundData> {
      public UnityOptionCustomizationBackgroundData(Option<CustomizationBackgroundData> value) : base(value) { }
    }
    
    #region Level blocks

    /// <summary>
    /// Concrete subclass so Unity can serialize the optional block-level data; numberOfLevels reads
    /// its value.
    /// </summary>
    [Serializable]
    public class LevelsFromBlocksOpt : UnityOption<LevelsFromBlocks> { }

    /// <summary>
    /// One level described as an ordered array of block scenes, each with a position offset.
    /// </summary>
    [Serializable]
    public class LevelFromBlocks {
      [AdvancedInspector.Collection(AlwaysExpanded = true), Expandable(AlwaysExpanded = true)]
      public BlockData[] blocks;

      /// <summary>
      /// Parameterless constructor for the serializer.
      /// </summary>
      LevelFromBlocks() { }

      public LevelFromBlocks(BlockData[] blocks) {
        this.blocks = blocks;
      }

      /// <summary>
      /// Wraps a scene object as a block reference with the default zero offset.
      /// </summary>
      public static BlockData fromBlock(Object block) => new BlockData(new LevelBlockBindingSceneRef(block));

      [Serializable]
      public class LevelBlockBindingSceneRef : RuntimeSceneRefWithComponent<LevelBlockBinding> {
        public LevelBlockBindingSceneRef(Object o) : base(o) { }
      }

      /// <summary>
      /// One block of a level: a scene reference to a LevelBlockBinding and a 2D offset that
      /// defaults to zero.
      /// </summary>
      [Serializable]
      public class BlockData {
        [AdvancedInspector.Expandable(AlwaysExpanded = true)]
        public LevelBlockBindingSceneRef scene;
        public Vector2 offset;

        BlockData() { }

        public BlockData(LevelBlockBindingSceneRef scene, Vector2 offset = default) {
          this.scene = scene;
          this.offset = offset;
        }
      }
    }

    /// <summary>
    /// The levels array's length becomes numberOfLevels when this is set.
    /// </summary>
    [Serializable]
    public class LevelsFromBlocks {
      public RuntimeSceneRef worldDataScene;

      [AdvancedInspector.Collection(AlwaysExpanded = true)]
      public LevelFromBlocks[] levels;

      [Help(
        HelpType.Info, 
        "If this is false, removes all enemy bikers from the blocks. This is needed if the game does not have biker textures."
      )]
      public bool supportsEnemyBikers = true;
    }

    #endregion

    /// <summary>
    /// A single goal for a level; value is the target for TIME, BACKFLIPS and FRONTFLIPS and is
    /// ignored for STAR.
    /// </summary>
    [Serializable, AdvancedInspector(true)]
    public class Achievment {
      public AchievementType type;

      [Inspect("hasValue")]
      public int value;

      bool hasValue => type != AchievementType.STAR;

      /// <summary>
      /// Example: BACKFLIPS with value 3 gives "[BACKFLIPS: 3]", while STAR gives "[STAR]" whatever
      /// its value.
      /// </summary>
      public override string ToString() {
        string postFix = hasValue ? $": {value}" : "";
        return $"[{type}{postFix}]";
      }

      /// <summary>
      /// The plural "s" is added only when value is greater than 1; example: FRONTFLIPS with 1
      /// gives "Do 1 Frontflip", with 2 gives "Do 2 Frontflips"; TIME formats value through
      /// LevelFinishedScreenAdvanced.Init.timeFormat.
      /// </summary>
      public string description() {
        var s = value > 1 ? "s" : "";
        switch (type) {
          case AchievementType.TIME:
            return $"Complete level in {LevelFinishedScreenAdvanced.Init.timeFormat(value, false)}";
          case AchievementType.STAR:
            return "Find special star";
          case AchievementType.BACKFLIPS:
            return $"Do {value} Backflip{s}";
          case AchievementType.FRONTFLIPS:
            return $"Do {value} Frontflip{s}";
          default:
            throw new ArgumentOutOfRangeException();
        }
      }
    }
    
    /// <summary>
    /// Two achievements for one level, tied to the level through the number parsed from sceneRef's
    /// scene name.
    /// </summary>
    [Serializable, Expandable(AlwaysExpanded = true)]
    public class LevelAchievments {
      [DisplayAsParent(false)]
      public Achievment achievement1 = new Achievment();
      [DisplayAsParent(false)]
      public Achievment achievement2 = new Achievment();
      
      [DisplayAsParent]
      public RuntimeSceneRef sceneRef;
      /// <summary>
      /// -2 means init has not run yet; parseLevelNumber gives -1 when the scene name is empty.
      /// </summary>
      public LevelNumber levelNumber { get; set; } = new LevelNumber(-2);

      public void init() {
        levelNumber = parseLevelNumber();
      }

      /// <summary>
      /// Takes the last space-separated token of the scene name as the number, so "Desert Level 7"
      /// gives 7; int.Parse throws a FormatException if that token is not an integer.
      /// </summary>
      LevelNumber parseLevelNumber() {
        return new LevelNumber(
          sceneRef.sceneName.name.isEmpty() ? -1 : 
          int.Parse(sceneRef.sceneName.name.Split(' ').Last())
        );
      }

      /// <summary>
      /// Parses the scene name again instead of using levelNumber, so it shows the parsed number
      /// even before init.
      /// </summary>
      public override string ToString() {
        return $"Level: [{parseLevelNumber()}], 1: {achievement1}, 2: {achievement2}";
      }
    }

    /// <summary>
    /// Does nothing outside advanced mode; otherwise it must run before getAchievements so the
    /// entries carry real level numbers instead of -2.
    /// </summary>
    public void init() {
      if(!isAdvanced) return;
      
      foreach (var achievment in achievements) {
        achievment.init();
      }
    }

    /// <summary>
    /// Runs through the IMB_OnValidate interface and hands validation to the purchase data.
    /// </summary>
    public void OnValidate() => iapData.onValidate();
  }
}
