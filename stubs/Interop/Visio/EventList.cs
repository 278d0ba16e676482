// Stand-in declaration of the Visio type library's EventList interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface EventList
    {
        int Count { get; }

        Event this[int Index] { get; }
    }
}
