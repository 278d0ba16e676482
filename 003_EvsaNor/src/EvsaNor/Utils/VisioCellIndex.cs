// The add-in's own EvsaNor.Utils.VisioCellIndex (missing from the tree), written from its callers (CommentsWindowWrapper).
// Values: the public Visio VisCellIndices.
namespace EvsaNor.Utils
{
    /// <summary>
    /// Visio cell indices, as short values for addressing a cell by section, row and cell.
    /// </summary>
    public static class VisioCellIndex
    {
        /// <summary>
        /// The PinX cell (VisCellIndices.visXFormPinX).
        /// </summary>
        public const short visXFormPinX = 0;

        /// <summary>
        /// The PinY cell (VisCellIndices.visXFormPinY).
        /// </summary>
        public const short visXFormPinY = 1;

        /// <summary>
        /// The value cell of a custom property (VisCellIndices.visCustPropsValue).
        /// </summary>
        public const short visCustPropsValue = 0;
    }
}
