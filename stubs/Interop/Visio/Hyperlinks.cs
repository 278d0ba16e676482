// Stand-in declaration of the Visio type library's Hyperlinks interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface Hyperlinks : System.Collections.IEnumerable
    {
    }
}
