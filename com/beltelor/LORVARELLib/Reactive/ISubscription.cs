/*
 * Subscription handle that runs its stored action on the first unsubscribe and then clears it, so
 * later calls, or a null action, do nothing.
 */
using System;

namespace com.beltelor.LORVARELLib.Reactive {
  public interface ISubscription {
    void unsubscribe();
  }

  public class Subscription : ISubscription {
    Action onUnsubscribe;

    public Subscription(Action onUnsubscribe) { this.onUnsubscribe = onUnsubscribe; }

    public void unsubscribe() {
      onUnsubscribe?.Invoke();
      onUnsubscribe = null;
    }
  }
}
