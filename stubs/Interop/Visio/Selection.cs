// Stand-in declaration of the Visio type library's Selection interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface Selection : System.Collections.IEnumerable
    {
        int Count { get; }

        Shape this[int Index] { get; }

        void Select(Shape SheetObject, short SelectAction);
    }
}
