// Stand-in declaration of the Visio type library's IVEvent interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface IVEvent
    {
        short Enabled { get; set; }

        short Event { get; }
    }
}
