// Stand-in declaration of the Visio type library's Documents interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface Documents : System.Collections.IEnumerable
    {
        Document Add(string FileName);

        Document Open(string FileName);

        Document OpenEx(string FileName, short Flags);
    }
}
