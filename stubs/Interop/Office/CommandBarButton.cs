// Stand-in declaration of the Office type library's CommandBarButton interface (the Office PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Core
{
    public interface CommandBarButton : CommandBarControl
    {
        string Parameter { get; set; }

        MsoButtonState State { get; set; }

        event _CommandBarButtonEvents_ClickEventHandler Click;
    }
}
