/*
 * Three Unit event streams, shown, clicked and closed, through which an ad show reports its
 * progress.
 */
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;

namespace com.beltelor.LORVARELGame.AdNetworks {
  public class AdEventsReport {
    public readonly Subject<Unit> shown = new Subject<Unit>(), clicked = new Subject<Unit>(), closed = new Subject<Unit>();
  }
}
