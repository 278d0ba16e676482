// Stand-in declaration of the Visio type library's Window interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface Window
    {
        Application Application { get; }

        string Caption { get; }

        Document Document { get; }

        EventList EventList { get; }

        object Page { get; set; }

        Page PageAsObj { get; }

        Selection Selection { get; set; }

        short Type { get; }

        int ViewFit { get; set; }

        bool Visible { get; set; }

        int WindowHandle32 { get; }

        Windows Windows { get; }

        int WindowState { get; set; }

        void Close();

        void DeselectAll();

        void GetWindowRect(out int pnLeft, out int pnTop, out int pnWidth, out int pnHeight);

        void ScrollViewTo(double x, double y);

        void Select(Shape SheetObject, short SelectAction);

        void SetWindowRect(int nLeft, int nTop, int nWidth, int nHeight);
    }
}
