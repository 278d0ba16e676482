// Stand-in declaration of the Visio type library's Application interface (the Visio PIA is not on NuGet): only the members the add-in uses.
namespace Microsoft.Office.Interop.Visio
{
    /// <summary>
    /// Unlike the interop assembly's Application, which derives from IVApplication and
    /// EApplication_Event and carries a CoClass attribute, this interface inherits nothing and
    /// declares its events itself, so `new Application()` does not compile against it.
    /// </summary>
    public interface Application
    {
        Document ActiveDocument { get; }

        Page ActivePage { get; }

        Window ActiveWindow { get; }

        short AlertResponse { get; set; }

        bool AutoLayout { get; set; }

        object CommandBars { get; }

        string CommandLine { get; }

        short DeferRecalc { get; set; }

        Documents Documents { get; }

        EventList EventList { get; }

        short EventsEnabled { get; set; }

        bool IsUndoingOrRedoing { get; }

        bool LiveDynamics { get; set; }

        bool ShowChanges { get; set; }

        bool UndoEnabled { get; set; }

        string Version { get; }

        Window Window { get; }

        Windows Windows { get; }

        int BeginUndoScope(string bstrUndoScopeName);

        void EndUndoScope(int nScopeID, bool bCommit);

        void PurgeUndo();

        int QueueMarkerEvent(string ContextString);

        event EApplication_BeforeDocumentCloseEventHandler BeforeDocumentClose;

        event EApplication_BeforeQuitEventHandler BeforeQuit;

        event EApplication_MouseUpEventHandler MouseUp;

        event EApplication_BeforePageDeleteEventHandler BeforePageDelete;

        event EApplication_BeforeShapeDeleteEventHandler BeforeShapeDelete;

        event EApplication_BeforeWindowClosedEventHandler BeforeWindowClosed;

        event EApplication_DocumentCreatedEventHandler DocumentCreated;

        event EApplication_DocumentOpenedEventHandler DocumentOpened;

        event EApplication_DocumentSavedEventHandler DocumentSaved;

        event EApplication_MarkerEventEventHandler MarkerEvent;

        event EApplication_PageAddedEventHandler PageAdded;

        event EApplication_QueryCancelDocumentCloseEventHandler QueryCancelDocumentClose;

        event EApplication_SelectionChangedEventHandler SelectionChanged;

        event EApplication_ShapeAddedEventHandler ShapeAdded;

        event EApplication_ShapeChangedEventHandler ShapeChanged;

        event EApplication_WindowActivatedEventHandler WindowActivated;

        event EApplication_WindowOpenedEventHandler WindowOpened;
    }
}
