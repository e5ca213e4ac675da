/*
 * Forwards its own shown, clicked and closed events to the report passed to subscribe most
 * recently. Each subscribe call replaces the previous report, and events pushed before any
 * subscribe call are dropped.
 */
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELGame.AdNetworks {
  public class SingleSubscriberAdEventListeners : AdEventsReport {
    Option<AdEventsReport> current;

    public SingleSubscriberAdEventListeners() {
      shown.subscribe(_ => { foreach (var r in current) r.shown.push(F.unit); });
      clicked.subscribe(_ => { foreach (var r in current) r.clicked.push(F.unit); });
      closed.subscribe(_ => { foreach (var r in current) r.closed.push(F.unit); });
    }

    public void subscribe(AdEventsReport report) => current = report.some();
  }
}
