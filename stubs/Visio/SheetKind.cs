// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// What a ShapeSheet belongs to; it decides which fixed Object-section rows the sheet has.
namespace VisioStandIn
{
    internal enum SheetKind
    {
        Shape2D,
        Shape1D,
        Page,
        Document,
    }
}
