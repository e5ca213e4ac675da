/*
 * Builds and drives a car's visuals. spawnCarParts instantiates part prefabs as children. init
 * attaches this object to the car body, applies the optional scale and offset, and on a wheeled
 * car pairs the wheel sprites with the physics wheels. lateUpdate then updates every paired wheel
 * sprite and the engine audio each frame, so it relies on init having run first for any wheel
 * sprites to be driven.
 */
using System.Linq;
using Assets.Code.Cars.Customizable;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace Assets.Code.Cars {
  public class CarSprites : MonoBehaviour {
    public struct PartsForSingleCar {
      public readonly GameObject[] parts;

      public PartsForSingleCar(params GameObject[] parts) { this.parts = parts; }
    }

    public struct LoaderArgs {
      public readonly PartsForSingleCar parts;
      public readonly Option<UnityLayer> layer;
      public readonly CarMaterialFactory materialFactory;

      public LoaderArgs(PartsForSingleCar parts, Option<UnityLayer> layer, CarMaterialFactory materialFactory) {
        this.parts = parts;
        this.layer = layer;
        this.materialFactory = materialFactory;
      }
    }

    WheelSprite[] wheelSprites = new WheelSprite[0];

    public void spawnCarParts(LoaderArgs args) {
      // A null parts array counts as empty; passing false to SetParent keeps each prefab's local
      // position, rotation and scale under this object.
      foreach (var part in args.parts.parts ?? new GameObject[0])
        Instantiate(part).transform.SetParent(transform, false);
    }

    public void init(BaseCar car) {
      transform.SetParent(car.body.transform, false);
      foreach (var scale in car.spritesScale.value) transform.localScale = new Vector3(scale, scale, 1);
      foreach (var offset in car.spritesOffset.value) transform.localPosition = offset;
      if (car is BaseCarWithWheels withWheels) {
        // Sprites are sorted by world x, so the leftmost is bound to leftWheel and the rightmost
        // to rightWheel.
        var sorted = GetComponentsInChildren<WheelSprite>().OrderBy(w => w.transform.position.x).ToArray();
        // Any count other than two leaves wheelSprites empty, and lateUpdate then moves no wheel
        // sprites.
        if (sorted.Length == 2)
          wheelSprites = new[] { sorted[0].init(withWheels.leftWheel, withWheels), sorted[1].init(withWheels.rightWheel, withWheels) };
      }
    }

    public void lateUpdate(bool wheelPositionsLocked, CarAudioPlayer audio, BaseCar.DriveMode driveMode, int lastWheelCollision) {
      foreach (var wheel in wheelSprites) wheel.onLateUpdate(wheelPositionsLocked);
      audio.lateUpdate();
    }
  }
}
