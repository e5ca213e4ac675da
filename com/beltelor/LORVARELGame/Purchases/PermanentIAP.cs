/*
 * Serializable definition of a permanent purchase, with an id and a default-language title.
 * onValidate logs one error for each of the two that is empty; both start as empty strings, so a
 * fresh entry logs both errors.
 */
using System;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Logger;

namespace com.beltelor.LORVARELGame.Purchases {
  [Serializable]
  public class PermanentIAP {
    [Serializable]
    public class Listing {
      public string title = "";
    }

    public string uniqueId = "";
    public Listing defaultLanguageListing = new Listing();

    public void onValidate() {
      if (uniqueId.isEmpty()) Log.d.error($"{nameof(PermanentIAP)} has no {nameof(uniqueId)}!");
      if (defaultLanguageListing.title.isEmpty()) Log.d.error($"{nameof(PermanentIAP)} {uniqueId} has no title!");
    }
  }
}
