/*
 * Plays a looping engine clip on an AudioSource that is added to the car and routed to the given
 * mixer group. Each lateUpdate mutes it by the car's flag, drops volume to idleVolume when the
 * drive mode is Nothing, and raises pitch with speed.
 */
using Assets.Code.Cars.assets;
using UnityEngine;
using UnityEngine.Audio;

namespace Assets.Code.Cars {
  public class CarAudioPlayer {
    readonly BaseCar car;
    readonly CarAudioDataSO data;
    public readonly AudioSource engine;

    public CarAudioPlayer(BaseCar car, AudioMixerGroup group, CarAudioDataSO data) {
      this.car = car;
      this.data = data;
      engine = car.gameObject.AddComponent<AudioSource>();
      engine.clip = data.engine;
      engine.outputAudioMixerGroup = group;
      engine.loop = true;
      engine.Play();
    }

    public void lateUpdate() {
      engine.mute = car.disableCarAudio;
      engine.volume = car.driveModeForSounds == BaseCar.DriveMode.Nothing ? data.idleVolume : 1;
      // Pitch grows linearly from 1 at standstill to maxPitch at full ratio; with maxPitch 2 and a
      // ratio of 0.5, pitch is 1.5.
      engine.pitch = 1 + (data.maxPitch - 1) * car.getCurrentSpeedRatio();
    }
  }
}
