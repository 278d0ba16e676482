// Stand-in declaration of the Visio type library's Event interface (the Visio PIA is not on NuGet): as in the type library, its members are those of IVEvent (an interface cannot hold a member named like itself).
namespace Microsoft.Office.Interop.Visio
{
    public interface Event : IVEvent
    {
    }
}
