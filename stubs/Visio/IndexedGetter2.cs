// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// An indexed property with two indexes (CellExistsU[name, local]) over a getter.
using System;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class IndexedGetter2<TIndex1, TIndex2, TValue> : IndexedProperty<TIndex1, TIndex2, TValue>
    {
        private readonly Func<TIndex1, TIndex2, TValue> _get;

        public IndexedGetter2(Func<TIndex1, TIndex2, TValue> get)
        {
            _get = get;
        }

        public TValue this[TIndex1 index1, TIndex2 index2]
        {
            get { return _get(index1, index2); }
        }
    }
}
