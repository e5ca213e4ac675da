// Stand-in for Unity's application, time, input, logging and attributes: the values that the
// engine sets are set here by the engine's part (the example or a test).
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public enum RuntimePlatform { WindowsEditor, WindowsPlayer, OSXPlayer, LinuxPlayer, Android, IPhonePlayer }
  public enum LogType { Error, Assert, Warning, Log, Exception }
  public enum KeyCode { D, S }

  public static class Application {
    public delegate void LogCallback(string condition, string stackTrace, LogType type);
    public static event LogCallback logMessageReceived;
    public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    public static bool isEditor, isPlaying;

    internal static void log(object message, LogType type) {
      Console.WriteLine($"[{type}] {message}");
      logMessageReceived?.Invoke($"{message}", "", type);
    }
  }

  public static class Debug {
    public static bool isDebugBuild;
    public static void Log(object message) => Application.log(message, LogType.Log);
    public static void LogWarning(object message) => Application.log(message, LogType.Warning);
    public static void LogError(object message) => Application.log(message, LogType.Error);
  }

  public static class Time {
    /// <summary>
    /// These are plain fields that nothing advances; in Unity, time is read-only and the engine
    /// moves it on each frame.
    /// </summary>
    public static float time, timeScale = 1, fixedDeltaTime = 0.02f;
  }

  public static class Input {
    public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
    public static bool GetKey(KeyCode key) => held.Contains(key);
  }

  public static class Random {
    static readonly System.Random rng = new System.Random();
    public static int Range(int min, int max) => rng.Next(min, max);
  }

  public class SerializeField : Attribute { }
  public class HideInInspector : Attribute { }

  public class RangeAttribute : Attribute {
    /// <summary>
    /// The bounds are discarded here, unlike Unity, which keeps min and max.
    /// </summary>
    public RangeAttribute(float min, float max) { }
  }
}

namespace UnityEngine.Serialization {
  [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
  public class FormerlySerializedAsAttribute : Attribute {
    public FormerlySerializedAsAttribute(string oldName) { }
  }
}
