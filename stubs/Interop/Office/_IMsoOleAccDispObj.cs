// Stand-in declaration of the Office type library's _IMsoOleAccDispObj interface (the Office PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Core
{
    public interface _IMsoOleAccDispObj
    {
    }
}
