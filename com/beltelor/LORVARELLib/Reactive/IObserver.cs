using System;
using com.beltelor.LORVARELLib.dispose;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Reactive
{
    /// <summary>
    /// Contravariant, so an observer of a base type can stand in for one of a derived type.
    /// </summary>
    public interface IObserver<in Elem> : IObserver
    {
        void push(Elem v);
    }

    // Should be internal.
    // Only there because of Unity compilation issues with interface-only assemblies.
    public interface IObserver {
        void finish();
    }
}
