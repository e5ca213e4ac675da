/*
 * Value type wrapping a level's int, with equality, hashing and both operators based on that int
 * alone. Two LevelNumbers holding 5 are equal and hash to 5, and ToString prints "Level 5".
 */
using System;

namespace Assets.Code.Models {
  public struct LevelNumber : IEquatable<LevelNumber> {
    public readonly int value;

    public LevelNumber(int value) { this.value = value; }

    public bool Equals(LevelNumber other) => value == other.value;
    public override bool Equals(object obj) => obj is LevelNumber n && Equals(n);
    public override int GetHashCode() => value;
    public static bool operator ==(LevelNumber a, LevelNumber b) => a.Equals(b);
    public static bool operator !=(LevelNumber a, LevelNumber b) => !a.Equals(b);
    public override string ToString() => $"Level {value}";
  }
}
