// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// The event codes of the application events the host raises, as its EventList shows them (an
// Event whose Enabled is set to 0 there is no longer raised). WindowActivated and SelectionChanged
// are the codes the add-in itself names; the others are Visio's public codes as far as known
// (visEvtAdd/visEvtDel/visEvtMod plus the object kind), not known for sure, and distinct.
namespace VisioStandIn
{
    internal static class EventCodes
    {
        public const short DocumentOpened = 1;
        public const short DocumentSaved = 3;
        public const short DocumentCreated = 8;
        public const short QueryCancelDocumentClose = 9;
        public const short SelectionChanged = 701;
        public const short MarkerEvent = 0x1100;
        public const short BeforeQuit = 0x4004;
        public const short MouseUp = 0x0142;
        public const short WindowActivated = 4608;
        public const short ShapeChanged = 0x2040;
        public const short BeforeWindowClosed = 0x4001;
        public const short BeforeDocumentClose = 0x4002;
        public const short BeforePageDelete = 0x4010;
        public const short BeforeShapeDelete = 0x4040;
        public const short WindowOpened = unchecked((short)0x8001);
        public const short PageAdded = unchecked((short)0x8010);
        public const short ShapeAdded = unchecked((short)0x8040);

        public static readonly short[] All =
        {
            DocumentOpened, DocumentSaved, DocumentCreated, QueryCancelDocumentClose, SelectionChanged, MarkerEvent,
            WindowActivated, ShapeChanged, BeforeWindowClosed, BeforeDocumentClose, BeforePageDelete, BeforeShapeDelete,
            WindowOpened, PageAdded, ShapeAdded, BeforeQuit, MouseUp,
        };
    }
}
