/*
 * Write side of a future: set it once through complete or tryComplete.
 */
namespace com.beltelor.LORVARELLib.Concurrent {
  public interface Promise<in A> {
    void complete(A value);
    bool tryComplete(A value);
  }
}
