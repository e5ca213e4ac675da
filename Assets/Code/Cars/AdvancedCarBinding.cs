/*
 * Extends CarBinding with a serializable block of four float tuning values.
 */
using System;

namespace Assets.Code.Cars {
  public class AdvancedCarBinding : CarBinding {
    [Serializable]
    public class Stats {
      public float acceleration, maxSpeed, tilt, wheelsFriction;
    }

    public Stats stats = new Stats();
  }
}
