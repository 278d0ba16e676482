// Stand-in declaration of the Visio type library's Colors interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface Colors
    {
        IVColor this[int Index] { get; }
    }
}
