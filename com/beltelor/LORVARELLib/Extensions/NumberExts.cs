/*
 * Adds a signed offset to a uint in long and clamps the result: 5 plus -7 gives 0.
 */
using System;

namespace com.beltelor.LORVARELLib.Extensions {
  public static class NumberExts {
    public static uint addClamped(this uint a, int b) => (uint) Math.Clamp(a + (long) b, 0, uint.MaxValue);
  }
}
