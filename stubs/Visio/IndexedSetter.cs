// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A write-only indexed property (ResultForce[units] = value) over a setter.
using System;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class IndexedSetter<TIndex, TValue> : WriteOnlyIndexedProperty<TIndex, TValue>
    {
        private readonly Action<TIndex, TValue> _set;

        public IndexedSetter(Action<TIndex, TValue> set)
        {
            _set = set;
        }

        public TValue this[TIndex index]
        {
            set { _set(index, value); }
        }
    }
}
