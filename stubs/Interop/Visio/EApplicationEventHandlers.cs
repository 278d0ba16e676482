// Stand-in declarations of the Visio type library's event delegates that Visio2013.cs lacks (the Visio PIA is not on NuGet): only the ones the add-in's handlers need.
namespace Microsoft.Office.Interop.Visio
{
    public delegate void EApplication_DocumentSavedEventHandler(Document doc);

    public delegate void EApplication_ShapeChangedEventHandler(Shape Shape);

    public delegate void EApplication_WindowActivatedEventHandler(Window Window);

    public delegate void EApplication_WindowOpenedEventHandler(Window Window);

    public delegate void EApplication_MouseUpEventHandler(int Button, int KeyButtonState, double x, double y, ref bool CancelDefault);
}
