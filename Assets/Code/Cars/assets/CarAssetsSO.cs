/*
 * Per-car asset object exposing its custom engine audio as an Option, which is None when the field
 * is null.
 */
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace Assets.Code.Cars.assets {
  public class CarAssetsSO : ScriptableObject {
    [SerializeField] CarAudioDataSO customCarAudio;

    public Option<CarAudioDataSO> maybeCustomCarAudio => F.opt(customCarAudio);
  }
}
