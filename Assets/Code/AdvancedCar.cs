/*
 * Drives a car's wheels through the motors of its motorized 2D hinge joints, and reports how a
 * level went. init collects the motorized joints and applies stats from an AdvancedCarBinding
 * before the car starts. It also watches head hits, so that a hit during PLAYING marks the run
 * imperfect. initAdvanced supplies that play state. Until it is called, head hits leave perfectRun
 * unchanged. Each physics step, the physics hook caps speed, sets every motor's target speed and
 * torque, and publishes the current tilt. toLevelCompletedData packs the flip counters and
 * perfectRun into one result.
 */
using System;
using System.Linq;
using AdvancedInspector;
using Assets.Code.Cars;
using Assets.Code.Cars.assets;
using Assets.Code.Models;
using Assets.Code.Screens.PlayScreen;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Logger;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Reactive;
using JetBrains.Annotations;
using UnityEngine;
namespace Assets.Code
{
    [AdvancedInspector(true)]
    public class AdvancedCar : BaseCarWithWheels
    {
        /// <summary>
        /// Holds only the joints that had useMotor set when init ran. Joints without a motor are
        /// never touched by the physics step.
        /// </summary>
        private HingeJoint2D[] hingeJoints;

        /// <summary>
        /// When set, a wheel already spinning faster than its target speed has its motor released,
        /// so the motor does not pull it back down to the target.
        /// </summary>
        [SerializeField]
        private bool disableMotorOnHighSpeed;

        /// <summary>
        /// Stays null until initAdvanced is called.
        /// </summary>
        private IRxVal<PlayState> playState; 

        [SerializeField] private float wheelSpeed = 1500;
        [SerializeField] private float wheelForce = 50;

        /// <summary>
        /// Starts true and is only ever set to false, by a head hit during PLAYING.
        /// </summary>
        [NonSerialized] public readonly RxRef<bool> perfectRun = RxRef.a(true);
        [NonSerialized] public readonly RxRef<float> tilt = RxRef.a(0f);

        /// <summary>
        /// Tilt input is ignored (reported as 0) until the car has started driving.
        /// </summary>
        protected override float updateTilt(float tilt)
        {
            return startedDriving ? tilt : 0;
        }

        protected override void updatePhysicsInner(DriveMode driveMode, float tilt, bool wheelsInAir) 
        {
            var velocity = body.velocity.magnitude;
            // The cap applies only while moving in positive x. For example, with
            // calculatedMaxSpeed 20 and velocity (22, 1), drive input is dropped; moving left at
            // the same speed is not capped.
            if (body.velocity.x > 0 && velocity > calculatedMaxSpeed) driveMode = DriveMode.Nothing;
            var accelerate = driveMode != DriveMode.Nothing;
            // Forward gives a negative value, and the motor later receives its negation. For
            // example, wheelSpeed 1500 with boost 1.5 gives -2250, so the forward motor target is
            // 2250 and the backward target is -2250.
            var speed = -wheelSpeed * calculatedBoost;
            if (driveMode == DriveMode.AccelerateBackward) speed *= -1;
            if (!accelerate) speed = 0;
            handleTilt(tilt, tiltStrength, maxTiltSpeed, body);

            var isFirstFrame = !startedDriving;

            foreach (var wheel in hingeJoints)
            {
                var motor = wheel.motor;
                motor.motorSpeed = -speed;
                motor.maxMotorTorque = wheelForce;
                var enableMotor = accelerate;
                // This compares the joint's speed with the motor target (-speed). For example,
                // with a target of 1500 and the wheel at 1600, the motor turns off and the wheel
                // spins freely.
                if (disableMotorOnHighSpeed && wheel.jointSpeed > -speed)
                {
                    enableMotor = false;
                }
                // Before driving starts, each motor is enabled with a target of zero, so
                // wheelForce torque holds the wheels still.
                if (isFirstFrame)
                {
                    enableMotor = true;
                    motor.motorSpeed = 0;
                }

                // JointMotor2D is a struct, so the edited copy must be assigned back to take
                // effect.
                wheel.motor = motor;
                wheel.useMotor = enableMotor;
            }
            this.tilt.value = tilt;
        }

        public override void init(
            bool realPlayer, 
            Option<WorldBinding.PlayerHp> startingHealth, 
            Option<CarInitData> carInitData,
            LevelNumber levelNumber
        ) {
            var allWheels = gameObject.GetComponentsInChildren<HingeJoint2D>();
            hingeJoints = allWheels.Where(c => c.useMotor).ToArray();
            headHit.subscribe(
                gameObject, _ =>
                {
                    if (playState != null && playState.value == PlayState.PLAYING)
                    {
                        perfectRun.value = false;
                    }
                }
            );
            base.init(realPlayer, startingHealth, carInitData, levelNumber);
            // The stats are applied only when init data exists and its binding really is an
            // AdvancedCarBinding. Otherwise the error is logged and the serialized defaults stay
            // in place.
            foreach (var data in carInitData)
            {
                var carLevelInitData = data.levelInitData;
                var carBindingUntyped = carLevelInitData.carBinding;
                var carBinding = F.opt(carBindingUntyped as AdvancedCarBinding);
                if (carBinding.isNone)
                {
                    Log.d.error($"Car {carBindingUntyped.name} should be {nameof(AdvancedCarBinding)}");
                }
                foreach (var realCarBinding in carBinding)
                {
                    var stats = realCarBinding.stats;
                    wheelForce = stats.acceleration;
                    // The binding's maxSpeed stat sets the angular-speed cap that handleTilt uses,
                    // not the driving speed cap.
                    maxTiltSpeed = stats.maxSpeed;
                    tiltStrength = stats.tilt;
                    changeMaterialFriction(stats.wheelsFriction, leftWheel);
                    changeMaterialFriction(stats.wheelsFriction, rightWheel);
                }
            }
        }

        /// <summary>
        /// The collider's shared material is cloned before its friction changes, so other colliders
        /// using the same material keep their friction.
        /// </summary>
        private static void changeMaterialFriction(float newFriction, Rigidbody2D wheel)
        {
            var collider = wheel.GetComponent<Collider2D>();
            // creates a new PhysicsMaterial2D
            var sharedMaterial = Instantiate(collider.sharedMaterial);
            sharedMaterial.friction = newFriction;
            collider.sharedMaterial = sharedMaterial;
        }

        public void initAdvanced(IRxVal<PlayState> state)
        {
            playState = state;
        }

        /// <summary>
        /// The flip counts come from reactive counters held further up the class chain.
        /// </summary>
        public LevelCompletedAdvancedData toLevelCompletedData()
        {
            return new LevelCompletedAdvancedData(backflips.value, frontflips.value, perfectRun.value);
        }
    }
}
