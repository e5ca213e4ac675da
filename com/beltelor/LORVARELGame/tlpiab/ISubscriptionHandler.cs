/*
 * Exposes a subscription purchase with reactive flags for contacting the server and for an active
 * subscription.
 */
using com.beltelor.LORVARELGame.Purchases;
using com.beltelor.LORVARELLib.Reactive;

namespace com.beltelor.LORVARELGame.tlpiab {
  public interface ISubscriptionHandler {
    SubscriptionIAP iap { get; }
    IRxVal<bool> contactingServer { get; }
    IRxVal<bool> subscriptionActive { get; }
  }
}
