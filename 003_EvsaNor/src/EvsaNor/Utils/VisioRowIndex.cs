// The add-in's own EvsaNor.Utils.VisioRowIndex (missing from the tree), written from its callers (CommentsWindowWrapper).
// Values: the public Visio VisRowIndices.
namespace EvsaNor.Utils
{
    /// <summary>
    /// Visio row indices, as short values for addressing a cell by section, row and cell.
    /// </summary>
    public static class VisioRowIndex
    {
        /// <summary>
        /// The shape transform row (VisRowIndices.visRowXFormOut).
        /// </summary>
        public const short visRowXFormOut = 1;

        /// <summary>
        /// The third custom property row (VisRowIndices.visRowProp + 2).
        /// </summary>
        public const short visRowProp2 = 2;
    }
}
