// The add-in's own EvsaNor.Utils.VisioSectionIndex (missing from the tree), written from its callers (CommentsWindowWrapper).
// Values: the public Visio VisSectionIndices.
namespace EvsaNor.Utils
{
    /// <summary>
    /// Visio section indices, as short values for addressing a cell by section, row and cell.
    /// </summary>
    public static class VisioSectionIndex
    {
        /// <summary>
        /// The object section (VisSectionIndices.visSectionObject).
        /// </summary>
        public const short visSectionObject = 1;

        /// <summary>
        /// The custom property section (VisSectionIndices.visSectionProp).
        /// </summary>
        public const short visSectionProp = 243;
    }
}
