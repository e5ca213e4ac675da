// Stand-in for the Smooth.Foundations pools: a list pool that hands out cleared lists.
using System;
using System.Collections.Generic;

namespace Smooth.Pools {
  public class Pool<T> {
    readonly Stack<T> free = new Stack<T>();
    readonly Func<T> create;
    readonly Action<T> reset;

    public Pool(Func<T> create, Action<T> reset) { this.create = create; this.reset = reset; }

    public T Borrow() => free.Count > 0 ? free.Pop() : create();
    public void Release(T value) { reset(value); free.Push(value); }
    public Dispose.Disposable<T> BorrowDisposable() => new Dispose.Disposable<T>(Borrow(), Release);
  }

  public static class ListPool<T> {
    public static readonly Pool<List<T>> Instance = new Pool<List<T>>(() => new List<T>(), l => l.Clear());
  }
}

namespace Smooth.Dispose {
  public class Disposable<T> : IDisposable {
    public readonly T value;
    readonly Action<T> dispose;
    public Disposable(T value, Action<T> dispose) { this.value = value; this.dispose = dispose; }
    public void Dispose() => dispose(value);
  }
}
