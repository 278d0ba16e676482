// Stand-in declaration of the Visio type library's Windows interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface Windows : System.Collections.IEnumerable
    {
        short Count { get; }

        Window this[short Index] { get; }

        Window get_ItemFromID(int nID);

        Window Add(object bstrCaption, object nFlags, object nType, object nLeft, object nTop, object nWidth, object nHeight, object bstrMergeID, object bstrMergeClass, object nMergePosition);
    }
}
