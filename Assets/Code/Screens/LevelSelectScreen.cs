/*
 * MonoBehaviour declaring no members; it serves only as a component type.
 */
using UnityEngine;

namespace Assets.Code.Screens {
  public class LevelSelectScreen : MonoBehaviour { }
}
