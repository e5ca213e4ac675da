/*
 * A function type that subscribes an observer and returns its subscription.
 */
using System;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Reactive
{
    public delegate ISubscription SubscribeFn<out Elem>(IObserver<Elem> observer);
}
