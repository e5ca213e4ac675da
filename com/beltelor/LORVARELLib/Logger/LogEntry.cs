/*
 * Immutable log record holding a message, key-value tags, an optional backtrace and a Unity
 * context object; because the constructor is private, it is built only through tags_. ToString
 * appends the tags after the message, so message "x" with tags (a,1) and (b,2) gives "x [a=1,
 * b=2]".
 */
using System.Collections.Immutable;
using System.Linq;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Logger {
  public struct Backtrace { }

  public struct LogEntry {
    public readonly string message;
    public readonly ImmutableArray<Tpl<string, string>> tags;
    public readonly Option<Backtrace> backtrace;
    public readonly UnityEngine.Object context;

    LogEntry(string message, ImmutableArray<Tpl<string, string>> tags, Option<Backtrace> backtrace, UnityEngine.Object context) {
      this.message = message;
      this.tags = tags;
      this.backtrace = backtrace;
      this.context = context;
    }

    public static LogEntry tags_(
      string message, ImmutableArray<Tpl<string, string>> tags,
      Option<Backtrace> backtrace = default, UnityEngine.Object context = null
    ) => new LogEntry(message, tags, backtrace, context);

    public override string ToString() => $"{message} [{string.Join(", ", tags.Select(t => $"{t._1}={t._2}"))}]";
  }
}
