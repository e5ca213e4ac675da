/*
 * ScriptableObject listing car bindings; the array starts out empty.
 */
using UnityEngine;

namespace Assets.Code.Cars.assets {
  public class CarsGroup : ScriptableObject {
    public CarBinding[] cars = new CarBinding[0];
  }
}
