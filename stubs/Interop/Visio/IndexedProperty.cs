// Stand-in for the way the Visio type library's indexed properties (CellsU[...], CellsSRC[...], ResultStr[...], ResultForce[...] = ...) are consumed from C# (the Visio PIA is not on NuGet): an interface declared in source cannot carry a property with parameters, so each such property is a get_X/set_X method plus a property of one of these indexer types.
namespace Microsoft.Office.Interop.Visio
{
    public interface IndexedProperty<TIndex, TValue>
    {
        TValue this[TIndex index] { get; }
    }

    public interface IndexedProperty<TIndex1, TIndex2, TValue>
    {
        TValue this[TIndex1 index1, TIndex2 index2] { get; }
    }

    public interface IndexedProperty<TIndex1, TIndex2, TIndex3, TValue>
    {
        TValue this[TIndex1 index1, TIndex2 index2, TIndex3 index3] { get; }
    }

    public interface WriteOnlyIndexedProperty<TIndex, TValue>
    {
        TValue this[TIndex index] { set; }
    }
}
