// Stand-in declaration of the Visio type library's Masters interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface Masters : System.Collections.IEnumerable
    {
        int Count { get; }

        Master this[object NameUOrIndex] { get; }
    }
}
