/*
 * An empty generic struct; only its type parameter V carries information.
 */
namespace com.beltelor.LORVARELLib.Reactive {
  public struct DictValChange<V> { }
}
