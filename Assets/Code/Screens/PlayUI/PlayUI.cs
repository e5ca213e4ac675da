/*
 * MonoBehaviour component type with no members defined here.
 */
using UnityEngine;

namespace Assets.Code.Screens.PlayUI {
  public class PlayUI : MonoBehaviour { }
}
