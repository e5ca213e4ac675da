/*
 * Inspector lists of candidate notification titles and bodies. Each call picks a title and a body
 * independently at random, falling back to the given default when that list is empty.
 */
using System;
using Random = UnityEngine.Random;

namespace com.beltelor.LORVARELGame.LocalNotifications {
  [Serializable]
  public class NotificationTextsLists {
    public string[] titles = new string[0], bodies = new string[0];

    public NotificationTexts randomLocalNotificationText(string defaultTitle, string defaultBody) =>
      new NotificationTexts(random(titles, defaultTitle), random(bodies, defaultBody));

    static string random(string[] texts, string orElse) => texts.Length == 0 ? orElse : texts[Random.Range(0, texts.Length)];
  }
}
