/*
 * Interface requiring a public LateUpdate method on an implementing MonoBehaviour.
 */
namespace com.beltelor.LORVARELLib.Components.Interfaces {
  public interface IMB_LateUpdate {
    void LateUpdate();
  }
}
