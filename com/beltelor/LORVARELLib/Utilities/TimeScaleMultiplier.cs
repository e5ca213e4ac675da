/*
 * Sets Unity's Time.timeScale to the product of all active multipliers, starting from 1: with 0.5
 * and 2 active it is 1, with only 0.5 it is 0.5, with none it is 1. Each assignment to active,
 * including the one at creation, recomputes it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Utilities {
  public class TimeScaleMultiplier {
    static readonly List<TimeScaleMultiplier> all = new List<TimeScaleMultiplier>();
    readonly float multiplier;
    bool _active;

    TimeScaleMultiplier(float multiplier) { this.multiplier = multiplier; }

    public static TimeScaleMultiplier a(float multiplier, bool active) {
      var m = new TimeScaleMultiplier(multiplier);
      all.Add(m);
      m.active = active;
      return m;
    }

    public bool active {
      get => _active;
      set {
        _active = value;
        Time.timeScale = all.Where(m => m._active).Aggregate(1f, (scale, m) => scale * m.multiplier);
      }
    }
  }
}
