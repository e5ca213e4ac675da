/*
 * Keeps only a scene's name, taken from the scene object at construction, and serializes it;
 * sceneName wraps the name as a SceneName. The generic subclass only adds a Component type
 * parameter.
 */
using System;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Data.scenes {
  [Serializable]
  public class RuntimeSceneRef {
    [SerializeField] string _sceneName;

    public RuntimeSceneRef(UnityEngine.Object scene) { _sceneName = scene.name; }

    public SceneName sceneName => new SceneName(_sceneName);
  }

  [Serializable]
  public class RuntimeSceneRefWithComponent<A> : RuntimeSceneRef where A : Component {
    protected RuntimeSceneRefWithComponent(UnityEngine.Object scene) : base(scene) { }
  }
}
