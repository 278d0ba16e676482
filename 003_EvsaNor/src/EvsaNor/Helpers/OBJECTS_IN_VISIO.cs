// The add-in's own EvsaNor.Helpers.OBJECTS_IN_VISIO (missing from the tree), written from its callers (ShapePropertyBinding).
namespace EvsaNor.Helpers
{
    /// <summary>
    /// Visio object types (values of the LISTVIEWITEM.PROPERTY_DATA_VISIO_OBJECT_TYPE custom property) and activity types
    /// that the shape binding tells apart.
    /// </summary>
    public static class OBJECTS_IN_VISIO
    {
        /// <summary>
        /// Object type of a callout.
        /// </summary>
        public const string Callout = "Callout";

        /// <summary>
        /// Object type of a pool.
        /// </summary>
        public const string Pool = "Pool";

        /// <summary>
        /// Object type of a lane.
        /// </summary>
        public const string Lane = "Lane";

        /// <summary>
        /// Object type of a data store.
        /// </summary>
        public const string DataBase = "DataBase";

        /// <summary>
        /// Object type of an end event.
        /// </summary>
        public const string EndEvent = "EndEvent";

        /// <summary>
        /// Object type of an activity.
        /// </summary>
        public const string Activity = "Activity";

        /// <summary>
        /// Activity type of a normal activity.
        /// </summary>
        public const string activity_type_normal = "Normal";
    }
}
