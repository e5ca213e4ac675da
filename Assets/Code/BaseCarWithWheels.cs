/*
 * Tracks whole flips a wheeled car makes in the air and reports head collisions. Each physics
 * step, the sealed override adds the body's rotation change to airRotation while neither wheel
 * collider touches any layer. Every full +360 degrees becomes a backflip and every -360 a
 * frontflip, and the airborne flag is then passed to the subclass step. init resets both counters
 * and the rotation baseline. A collision on the head collider sets flippedOver and pushes headHit.
 */
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;
using Assets.Code.Models;
using UnityEngine;

namespace Assets.Code {
  public abstract class BaseCarWithWheels : BaseCar {
    public Rigidbody2D leftWheel, rightWheel;
    [SerializeField] Collider2D head;

    readonly Subject<Unit> _headHit = new Subject<Unit>();
    readonly RxRef<int> _backflips = RxRef.a(0), _frontflips = RxRef.a(0);
    float lastRotation, airRotation;

    public IObservable<Unit> headHit => _headHit;
    public IRxVal<int> backflips => _backflips;
    public IRxVal<int> frontflips => _frontflips;

    public override void init(
      bool realPlayer, Option<WorldBinding.PlayerHp> startingHealth, Option<CarInitData> carInitData, LevelNumber levelNumber
    ) {
      base.init(realPlayer, startingHealth, carInitData, levelNumber);
      _backflips.value = _frontflips.value = 0;
      lastRotation = body.rotation;
      airRotation = 0;
    }

    protected sealed override void updatePhysicsInner(DriveMode driveMode, float tilt) {
      var wheelsInAir = !touchesGround(leftWheel) && !touchesGround(rightWheel);
      // Touching down with either wheel resets the sum to 0, so a partial turn never carries over
      // from one jump to the next.
      airRotation = wheelsInAir ? airRotation + body.rotation - lastRotation : 0;
      lastRotation = body.rotation;
      // For example, an airRotation of 725 counts two backflips and leaves 5 for later frames.
      for (; airRotation >= 360; airRotation -= 360) _backflips.value++;
      for (; airRotation <= -360; airRotation += 360) _frontflips.value++;
      updatePhysicsInner(driveMode, tilt, wheelsInAir);
    }

    protected abstract void updatePhysicsInner(DriveMode driveMode, float tilt, bool wheelsInAir);

    static bool touchesGround(Rigidbody2D wheel) => wheel.GetComponent<Collider2D>().IsTouchingLayers();

    public void OnCollisionEnter2D(Collision2D collision) {
      _collisions.push(collision);
      if (collision.otherCollider == head) {
        flippedOver = true;
        _headHit.push(F.unit);
      }
    }
  }
}
