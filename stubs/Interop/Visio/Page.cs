// Stand-in declaration of the Visio type library's Page interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    public interface Page
    {
        Application Application { get; }

        short Background { get; }

        Document Document { get; }

        int ID { get; }

        string Name { get; }

        string NameU { get; }

        Shape PageSheet { get; }

        Shapes Shapes { get; }

        Selection CreateSelection(VisSelectionTypes SelType, VisSelectMode IterationMode, object Data);

        Shape Drop(object ObjectToDrop, double xPos, double yPos);

        void Export(string FileName);
    }
}
