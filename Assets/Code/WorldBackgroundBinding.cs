/*
 * MonoBehaviour type with no fields or methods of its own.
 */
using UnityEngine;

namespace Assets.Code {
  public class WorldBackgroundBinding : MonoBehaviour { }
}
