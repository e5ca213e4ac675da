/*
 * Engine sound asset: a looping clip, the idle volume and the top pitch.
 */
using UnityEngine;

namespace Assets.Code.Cars.assets {
  public class CarAudioDataSO : ScriptableObject {
    public AudioClip engine;
    public float idleVolume = 0.5f, maxPitch = 2f;
  }
}
