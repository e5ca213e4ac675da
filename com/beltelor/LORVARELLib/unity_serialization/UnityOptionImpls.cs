/*
 * Non-generic subclasses of UnityOption for fixed element types, each marked Serializable; where a
 * constructor takes an Option it only passes it to the base.
 */
using System;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Utilities;
using UnityEngine;

namespace com.beltelor.LORVARELLib.unity_serialization {
  [Serializable] public class UnityOptionFloat : UnityOption<float> {
    public UnityOptionFloat() { }
    public UnityOptionFloat(Option<float> value) : base(value) { }
  }

  [Serializable] public class UnityOptionInt : UnityOption<int> {
    public UnityOptionInt() { }
    public UnityOptionInt(Option<int> value) : base(value) { }
  }

  [Serializable] public class UnityOptionVector2 : UnityOption<Vector2> {
    public UnityOptionVector2() { }
    public UnityOptionVector2(Option<Vector2> value) : base(value) { }
  }

  /// <summary>
  /// These declare no constructors, so they get only the implicit parameterless one and start as
  /// none.
  /// </summary>
  [Serializable] public class UnityOptionAudioClip : UnityOption<AudioClip> { }
  [Serializable] public class UnityOptionGraphicStyle : UnityOption<GraphicStyle> { }

  /// <summary>
  /// With only this constructor declared, this type has no parameterless constructor.
  /// </summary>
  [Serializable] public class UnityOptionGameObject : UnityOption<GameObject> {
    public UnityOptionGameObject(Option<GameObject> value) : base(value) { }
  }
}
