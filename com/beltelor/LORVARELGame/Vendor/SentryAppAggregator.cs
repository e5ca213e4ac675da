/*
 * Posts a form with the app name, the running platform and the dot-separated version to a /ping
 * endpoint on the Sentry DSN's host. It logs the call at debug level and returns the WWW request
 * after tracking the send.
 */
using com.beltelor.LORVARELGame.Configuration;
using com.beltelor.LORVARELGame.Vendor;
using com.beltelor.LORVARELLib.Data;
using com.beltelor.LORVARELLib.Extensions;
using com.beltelor.LORVARELLib.Logger;
using com.beltelor.LORVARELLib.Logger.Reporting;
using UnityEngine;

namespace com.beltelor.LORVARELGame.Vendor {
  public static class SentryAppAggregator {
    public static WWW sendPing(SentryAPI.DSN dsn, string app, VersionNumber version, ILog log) {
      var reportingUrl = dsn.reportingUrl;
      // Only the scheme, host and port of the reporting URL are kept; its path is replaced by
      // /ping.
      var url = $"{reportingUrl.Scheme}://{reportingUrl.Host}:{reportingUrl.Port}/ping";
      var form = new WWWForm();
      form.AddField("app", app);
      form.AddField("platform", Application.platform.ToString());
      form.AddField("version", version.withSeparator('.').asString);
      if (log.isDebug()) log.debug($"{nameof(SentryAppAggregator)}#{nameof(sendPing)} to {url} with {app} ({version})");
      var www = new WWW(url, form);
      www.trackWWWSend(nameof(SentryAppAggregator), form);
      return www;
    }
  }
}
