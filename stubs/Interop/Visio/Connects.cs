// Stand-in declaration of the Visio type library's Connects interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface Connects : System.Collections.IEnumerable
    {
        short Count { get; }

        Connect this[short Index] { get; }
    }
}
