/*
 * Makes a wheel sprite follow its physics wheel in the car body's local frame. init stores rest
 * positions and must run before onLateUpdate. Each late update copies the wheel's rotation and
 * moves the sprite by the wheel's offset, clamped to maxWheelDist from rest.
 */
using JetBrains.Annotations;
using UnityEngine;
namespace Assets.Code {
  public class WheelSprite: MonoBehaviour {
    public float maxWheelDist = 0.8f;
    protected Rigidbody2D carWheel;
    protected Vector3 spriteToRealDiff;
    protected Vector3 initialPos;
    protected Vector3 initialPhysicsPos;
    protected BaseCar car;
    
    virtual public WheelSprite init(Rigidbody2D carWheel, BaseCarWithWheels car) {
      this.carWheel = carWheel;
      this.car = car;
      initialPos = transform.localPosition;
      initialPhysicsPos = currentWheelRelativePos();
      // The world-space wheel offset is taken from the local position here, unrotated, so the
      // later rotated offsets line up with the sprite's rest position.
      spriteToRealDiff = transform.localPosition - currentWheelRelativePos();
      return this;
    }
    virtual public void rotateWheelsInMenu(float ammount) {
      transform.Rotate(new Vector3(0, 0, ammount));
    }
    /// <summary>
    /// World-space offset from the car body to the wheel, not yet rotated into the body's frame.
    /// </summary>
    protected Vector3 currentWheelRelativePos() {
      return carWheel.transform.position - car.body.transform.position;
    }
    virtual public void onLateUpdate(bool wheelPositionsLocked) {
      transform.localRotation = carWheel.transform.localRotation;
      var worldToLocalMatrix = car.body.transform.worldToLocalMatrix;
      transform.localPosition = spriteToRealDiff + worldToLocalMatrix.MultiplyVector(currentWheelRelativePos());
      // For example, a displacement of 1.0 with maxWheelDist 0.8 is cut to 0.8. When wheel
      // positions are locked, the sprite stays at its rest position.
      transform.localPosition = initialPos + Vector3.ClampMagnitude(transform.localPosition - initialPos,
        wheelPositionsLocked ? 0 : maxWheelDist
      );
    }
  }
}
