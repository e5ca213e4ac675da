/*
 * Logger contract with a settable minimum level, level checks, four message methods and structured
 * error entries.
 */
namespace com.beltelor.LORVARELLib.Logger {
  public interface ILog {
    Log.Level level { get; set; }
    bool isDebug();
    bool isWarn();
    void debug(object msg);
    void info(object msg);
    void warn(object msg);
    void error(object msg);
    void error(LogEntry entry);
  }
}
