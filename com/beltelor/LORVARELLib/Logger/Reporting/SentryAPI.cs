/*
 * Holds a DSN value type that wraps a reporting URI.
 */
using System;

namespace com.beltelor.LORVARELLib.Logger.Reporting {
  public static class SentryAPI {
    public struct DSN {
      public readonly Uri reportingUrl;

      public DSN(Uri reportingUrl) { this.reportingUrl = reportingUrl; }
    }
  }
}
