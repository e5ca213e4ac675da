/*
 * Change streams for a reactive dictionary: separate observables for added, removed, changed and
 * set keys, with changed values wrapped in DictValChange.
 */
using System.Collections.Generic;
using com.beltelor.LORVARELGame.tlpiab;
using com.beltelor.LORVARELLib.Android.Ads;
using com.beltelor.LORVARELLib.Android.Bindings;
using com.beltelor.LORVARELLib.Concurrent;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.Reactive;

namespace com.beltelor.LORVARELLib.Reactive {
  public interface IRxDictObs<K, V> {
    IObservable<KeyValuePair<K, V>> keyAdded { get; }
    IObservable<KeyValuePair<K, V>> keyRemoved { get; }
    IObservable<KeyValuePair<K, DictValChange<V>>> keyChanged { get; }
    IObservable<KeyValuePair<K, V>> keySet { get; }
  }
}
