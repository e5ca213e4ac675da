/*
 * A list whose size and element at each index, as an Option, can be observed.
 */
using System.Collections;
using System.Collections.Generic;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Reactive
{
    public interface IRxList<A> : IList<A> {
        IRxVal<int> rxSize { get; }
        IRxVal<Option<A>> rxElement(int index);
    }
}
