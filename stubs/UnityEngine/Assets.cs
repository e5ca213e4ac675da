// Stand-in for Unity's assets, renderers, audio and Resources: plain holders, nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine {
  public class Sprite : Object { }
  public class Material : Object { }
  public class AudioClip : Object { }

  public class SpriteRenderer : Component {
    public Material sharedMaterial;
  }

  public class AudioSource : Behaviour {
    public AudioClip clip;
    public Audio.AudioMixerGroup outputAudioMixerGroup;
    public bool loop, mute;
    public float volume = 1, pitch = 1;
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
  }

  public static class Resources {
    public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
    /// <summary>
    /// Reads a dictionary filled in code, unlike Unity, which loads from Resources folders.
    /// </summary>
    public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var o) ? o as T : null;
  }
}

namespace UnityEngine.Audio {
  public class AudioMixerGroup : Object { }
  public class AudioMixerSnapshot : Object { }
}
