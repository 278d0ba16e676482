// Stand-in declaration of the Visio type library's Pages interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface Pages : System.Collections.IEnumerable
    {
        int Count { get; }

        Page this[object Index] { get; }

        Page Add();

        Page get_ItemFromID(int nID);
    }
}
