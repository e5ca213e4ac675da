/*
 * ScriptableObject type with no fields, referenced through CarAudioSickDataSOOption.
 */
using UnityEngine;

namespace Assets.Code.Cars.assets {
  public class SickCarAudioData : ScriptableObject { }
}
