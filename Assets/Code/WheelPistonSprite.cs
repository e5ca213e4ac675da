/*
 * Variant of a wheel sprite that slides only along the line from its rest position toward anchor,
 * as a piston does, and never spins in menus. It moves by projecting the wheel's movement onto
 * that line.
 */
using System;
using AdvancedInspector;
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using JetBrains.Annotations;
using Assets.Code.Cars.components;
using UnityEngine;
using Random = System.Random;
namespace Assets.Code {
  public class WheelPistonSprite : WheelSprite {
    public Transform anchor;
    Vector3 direction;
    override public WheelSprite init(Rigidbody2D carWheel, BaseCarWithWheels car) {
      base.init(carWheel, car);
      direction = Vector3.Normalize(anchor.localPosition - initialPos);
      return this;
    }
    override public void rotateWheelsInMenu(float ammount) {}
    override public void onLateUpdate(bool wheelPositionsLocked) {
      var worldToLocalMatrix = car.body.transform.worldToLocalMatrix;
      var worldToLocalSpace = worldToLocalMatrix.MultiplyVector(currentWheelRelativePos());
      var diff = worldToLocalSpace - initialPhysicsPos;
      // For example, with direction (0, 1) and a movement of (0.2, -0.3), the offset is -0.3.
      // Sideways motion is dropped, and the offset is neither clamped nor affected by locking.
      var offset = Vector2.Dot(diff, direction);
      transform.localPosition = initialPos + direction * offset;
    }
  }
}
