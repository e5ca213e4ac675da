/*
 * MonoBehaviour type in Code.LevelBlocks that declares no members.
 */
using UnityEngine;

namespace Code.LevelBlocks {
  public class LevelBlockBinding : MonoBehaviour { }
}
