/*
 * Class declaring no members for subscription purchases.
 */
namespace com.beltelor.LORVARELGame.Purchases {
  public class SubscriptionIAP { }
}
