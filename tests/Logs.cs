/*
 * Records each Unity log message as a "Type: message" line from construction until Dispose, for
 * substring checks; parallel test runs are turned off assembly-wide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
  public sealed class Logs : IDisposable {
    public readonly List<string> lines = new List<string>();

    public Logs() { Application.logMessageReceived += add; }

    void add(string condition, string stackTrace, LogType type) { lock (lines) lines.Add($"{type}: {condition}"); }

    public bool has(string part) { lock (lines) return lines.Exists(l => l.Contains(part)); }

    public void Dispose() => Application.logMessageReceived -= add;
  }
}
