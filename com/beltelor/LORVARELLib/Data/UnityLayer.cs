/*
 * Struct type for a Unity layer with no fields.
 */
namespace com.beltelor.LORVARELLib.Data {
  public struct UnityLayer { }
}
