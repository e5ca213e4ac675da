/*
 * An observable value that can also be assigned, hiding the read-only value property.
 */
namespace com.beltelor.LORVARELLib.Reactive {
  public interface IRxRef<A> : IRxVal<A> {
    new A value { get; set; }
  }
}
