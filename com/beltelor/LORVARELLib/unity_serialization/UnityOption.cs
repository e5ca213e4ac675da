/*
 * Stores an Option in two fields Unity can serialize, a presence flag and a value, and rebuilds
 * the Option on read; equality, hashing and text all go through that Option.
 */
using System;
using com.beltelor.LORVARELLib.Functional;
using UnityEngine;

namespace com.beltelor.LORVARELLib.unity_serialization {
  [Serializable]
  public class UnityOption<A> {
    [SerializeField] bool _isSome;
    [SerializeField] A _value;

    public UnityOption() { }

    public UnityOption(Option<A> value) {
      _isSome = value.isSome;
      _value = value.__unsafeGetValue;
    }

    public bool isSome => _isSome;
    /// <summary>
    /// A value stored behind a false flag is never read.
    /// </summary>
    public Option<A> value => _isSome ? _value.some() : F.none<A>();

    public static implicit operator Option<A>(UnityOption<A> o) => o.value;

    public override bool Equals(object obj) => obj is UnityOption<A> o && value.Equals(o.value);
    public override int GetHashCode() => value.GetHashCode();
    public override string ToString() => value.ToString();
  }
}
