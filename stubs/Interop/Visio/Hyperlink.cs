// Stand-in declaration of the Visio type library's Hyperlink interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface Hyperlink
    {
        string Address { get; }

        string SubAddress { get; }
    }
}
