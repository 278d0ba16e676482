// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// An indexed property with one index (CellsU[name], ResultStr[units], ...) over a getter.
using System;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class IndexedGetter<TIndex, TValue> : IndexedProperty<TIndex, TValue>
    {
        private readonly Func<TIndex, TValue> _get;

        public IndexedGetter(Func<TIndex, TValue> get)
        {
            _get = get;
        }

        public TValue this[TIndex index]
        {
            get { return _get(index); }
        }
    }
}
