// Stand-in declaration of the Visio type library's Connect interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface Connect
    {
        Cell FromCell { get; }

        short FromPart { get; }

        Shape FromSheet { get; }

        Shape ToSheet { get; }
    }
}
