/*
 * Serializable UnityOption specialised to the SickCarAudioData asset type.
 */
using System;
using com.beltelor.LORVARELLib.unity_serialization;

namespace Assets.Code.Cars.assets {
  [Serializable]
  public class CarAudioSickDataSOOption : UnityOption<SickCarAudioData> { }
}
