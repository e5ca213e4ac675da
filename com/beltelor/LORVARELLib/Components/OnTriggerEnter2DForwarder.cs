/*
 * Republishes each 2D trigger enter on this object as a Collider2D stream, so other code can
 * subscribe instead of implementing the callback itself.
 */
using com.beltelor.LORVARELLib.Reactive;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Components {
  public class OnTriggerEnter2DForwarder : MonoBehaviour {
    readonly Subject<Collider2D> _trigger = new Subject<Collider2D>();
    public IObservable<Collider2D> trigger => _trigger;

    public void OnTriggerEnter2D(Collider2D other) => _trigger.push(other);
  }
}
