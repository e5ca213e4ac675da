/*
 * Immutable title and body pair for one local notification.
 */
namespace com.beltelor.LORVARELGame.LocalNotifications {
  public struct NotificationTexts {
    public readonly string title, body;

    public NotificationTexts(string title, string body) {
      this.title = title;
      this.body = body;
    }
  }
}
