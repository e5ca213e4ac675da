/*
 * Provides the global logger d, which writes to Unity's console with a level prefix. Messages
 * below the level are dropped: at the default INFO, debug is skipped while info and warn print.
 */
using UnityEngine;

namespace com.beltelor.LORVARELLib.Logger {
  public static class Log {
    public enum Level : byte { DEBUG, INFO, WARN, ERROR }

    public static ILog d { get; } = new UnityLog();

    class UnityLog : ILog {
      public Level level { get; set; } = Level.INFO;
      public bool isDebug() => level <= Level.DEBUG;
      public bool isWarn() => level <= Level.WARN;
      public void debug(object msg) { if (isDebug()) Debug.Log($"[DEBUG] {msg}"); }
      public void info(object msg) { if (level <= Level.INFO) Debug.Log($"[INFO] {msg}"); }
      public void warn(object msg) { if (isWarn()) Debug.LogWarning($"[WARN] {msg}"); }
      /// <summary>
      /// error prints at every level; a LogEntry is printed through its ToString.
      /// </summary>
      public void error(object msg) => Debug.LogError($"[ERROR] {msg}");
      public void error(LogEntry entry) => error((object) entry);
    }
  }
}
