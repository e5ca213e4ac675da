/*
 * Interface requiring a public Update method; ASync's helper behaviour implements it.
 */
namespace com.beltelor.LORVARELLib.Components.Interfaces {
  public interface IMB_Update {
    void Update();
  }
}
