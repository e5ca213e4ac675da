/*
 * MonoBehaviour type that defines no fields or methods of its own.
 */
using UnityEngine;

namespace Assets.Code.Screens {
  public class CarSelectScreenBase : MonoBehaviour { }
}
