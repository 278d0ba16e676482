// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// An indexed property with three indexes (CellsSRC[section, row, column]) over a getter.
using System;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class IndexedGetter3<TIndex1, TIndex2, TIndex3, TValue> : IndexedProperty<TIndex1, TIndex2, TIndex3, TValue>
    {
        private readonly Func<TIndex1, TIndex2, TIndex3, TValue> _get;

        public IndexedGetter3(Func<TIndex1, TIndex2, TIndex3, TValue> get)
        {
            _get = get;
        }

        public TValue this[TIndex1 index1, TIndex2 index2, TIndex3 index3]
        {
            get { return _get(index1, index2, index3); }
        }
    }
}
