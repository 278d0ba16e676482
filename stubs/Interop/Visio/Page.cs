// Stand-in declaration of the Visio type library's Page interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface Page
    {
        Application Application { get; }

        short Background { get; }

        Document Document { get; }

        int ID { get; }

        string Name { get; set; }

        string NameU { get; }

        Shape PageSheet { get; }

        Shapes Shapes { get; }

        Selection CreateSelection(VisSelectionTypes SelType, VisSelectMode IterationMode, object Data);

        Shape Drop(object ObjectToDrop, double xPos, double yPos);

        Shape DrawRectangle(double x1, double y1, double x2, double y2);

        void Export(string FileName);
    }
}
