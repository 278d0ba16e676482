// Stand-in declaration of the Visio type library's Master interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface Master
    {
        string Name { get; }

        string NameU { get; }

        Shapes Shapes { get; }

        void Close();

        Master Open();
    }
}
