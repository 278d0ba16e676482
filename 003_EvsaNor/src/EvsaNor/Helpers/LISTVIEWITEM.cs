// The add-in's own EvsaNor.Helpers.LISTVIEWITEM (missing from the tree), written from its callers (ShapePropertyBinding).
namespace EvsaNor.Helpers
{
    /// <summary>
    /// Custom property names of the shape binding: the ones it reads and the ones it binds.
    /// </summary>
    public static class LISTVIEWITEM
    {
        /// <summary>
        /// Custom property that holds the Visio object type of a shape.
        /// </summary>
        public const string PROPERTY_DATA_VISIO_OBJECT_TYPE = "PROPERTY_DATA_VISIO_OBJECT_TYPE";

        /// <summary>
        /// Custom property that holds the BPMN activity type of a shape.
        /// </summary>
        public const string PROPERTY_DATA_BPMN_ACTIVITY_TYPE = "PROPERTY_DATA_BPMN_ACTIVITY_TYPE";

        /// <summary>
        /// Bound property of any other shape.
        /// </summary>
        public const string PROPERTY_ANY = "PROPERTY_ANY";

        /// <summary>
        /// Bound property of a callout.
        /// </summary>
        public const string PROPERTY_ASSOCIATION = "PROPERTY_ASSOCIATION";

        /// <summary>
        /// Bound property of a pool, lane, data store or end event.
        /// </summary>
        public const string PROPERTY_BPMN = "PROPERTY_BPMN";

        /// <summary>
        /// Bound property of a normal activity.
        /// </summary>
        public const string PROPERTY_ACTIVITY_TYPE_NORMAL = "PROPERTY_ACTIVITY_TYPE_NORMAL";

        /// <summary>
        /// Bound property of an event activity.
        /// </summary>
        public const string PROPERTY_ACTIVITY_TYPE_EVENT = "PROPERTY_ACTIVITY_TYPE_EVENT";

        /// <summary>
        /// Document property that keeps the bound structures.
        /// </summary>
        public const string PROPERTY_NAME = "PROPERTY_NAME";
    }
}
