/*
 * Empty interface that declares no members to implement.
 */
namespace com.beltelor.LORVARELGame.Configuration {
  public interface IAdsEnabledWhen { }
}
