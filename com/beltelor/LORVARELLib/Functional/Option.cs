/*
 * Option struct in which isSome marks a present value and default is None. map, getOrElse and
 * getOrThrow branch on that flag. GetEnumerator yields zero or one item, which lets foreach over
 * an Option run its body only when a value exists. Two Options are equal when their isSome matches
 * and, for Some, their values are equal; None hashes to 0.
 */
using System;
using System.Collections.Generic;

namespace com.beltelor.LORVARELLib.Functional {
  public static class Option { }

  public struct Option<A> : IEquatable<Option<A>> {
    readonly A value;
    public readonly bool isSome;

    public Option(A value) {
      this.value = value;
      isSome = true;
    }

    public static Option<A> None => default;
    public Option<A> none => default;
    public bool isNone => !isSome;
    public A __unsafeGetValue => value;

    public Option<B> map<B>(Fn<A, B> f) => isSome ? new Option<B>(f(value)) : Option<B>.None;
    public A getOrElse(A orElse) => isSome ? value : orElse;
    public A getOrElse(Fn<A> orElse) => isSome ? value : orElse();
    public A getOrThrow(string message) => isSome ? value : throw new InvalidOperationException(message);

    public IEnumerator<A> GetEnumerator() {
      if (isSome) yield return value;
    }

    public bool Equals(Option<A> other) =>
      isSome == other.isSome && (!isSome || EqualityComparer<A>.Default.Equals(value, other.value));
    public override bool Equals(object obj) => obj is Option<A> o && Equals(o);
    public override int GetHashCode() => isSome ? EqualityComparer<A>.Default.GetHashCode(value) : 0;
    public override string ToString() => isSome ? $"Some({value})" : "None";
  }
}
