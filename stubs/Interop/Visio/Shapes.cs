// Stand-in declaration of the Visio type library's Shapes interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface Shapes : System.Collections.IEnumerable
    {
        int Count { get; }

        Shape this[object Index] { get; }

        Shape get_ItemFromID(int nID);
    }
}
