/*
 * Empty MonoBehaviour base that LevelFinishedScreenAdvanced derives from.
 */
using UnityEngine;

namespace Assets.Code.Screens {
  public class LevelFinishedScreenBase : MonoBehaviour { }
}
