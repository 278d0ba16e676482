namespace EvsaNor.Monitoring
{
    /// <summary>
    /// Names that the shape counts of the telemetry (UserMonitoringManager) tell shapes apart by:
    /// master names of the stencil's shapes, names of the shape data that further tell a kind of
    /// shape apart, and the separators that join them into one name.
    /// </summary>
    public static class Shapes
    {
        /// <summary>
        /// Joins a shape's type to each shape data value that belongs to its name in the report.
        /// </summary>
        public const string PROPERTY_SHAPE_WIDTH = "_";

        /// <summary>
        /// Put in front of the name of a triangle that is drawn with the trapezoid master.
        /// </summary>
        public const string PROPERTY_SHAPE_TRAPEZOID_TYPE = "Trapezoid_";

        public const string TYPE_RECTANGLE = "Rectangle";
        public const string TYPE_TRIAGLE = "Triangle";
        public const string TYPE_TRAPEZOID = "Trapezoid";
        public const string TYPE_ORGANIZATION = "Organization";
        public const string TYPE_TEXTBOX = "TextBox";
        public const string TYPE_STEP = "Step";
        public const string TYPE_CONTROLPOINT = "Control Point";
        public const string TYPE_POINTER = "Pointer";
        public const string TYPE_TERTIARYARROW = "Tertiary Arrow";
        public const string TYPE_RIGHTANGLEARROW = "Right Angle Arrow";
        public const string TYPE_DECISIONARROW = "Decision Arrow";
        public const string TYPE_STARTARROW = "Start Arrow";
        public const string TYPE_DYNAMICCONNECTOR = "Dynamic connector";
        public const string TYPE_INITIALARROW = "Initial Arrow";

        /// <summary>
        /// Shape data that holds the kind (TYPE_RECTANGLE or TYPE_TRIAGLE) of a basic shape.
        /// </summary>
        public const string PROPERTY_SHAPE_TYPE = "ShapeType";

        public const string PROPERTY_RECTANGLE_WIDTH = "RectangleWidth";
        public const string PROPERTY_TRIAGLE_WIDTH = "TriangleWidth";
        public const string PROPERTY_ORGANIZATION_NAME = "OrganizationName";
        public const string PROPERTY_TEXTBOX_NAME = "TextBoxName";
        public const string PROPERTY_STEP_NUMBER = "StepNumber";
        public const string PROPERTY_STEP_NAME = "StepName";
        public const string PROPERTY_CONTROLPOINT_NAME = "ControlPointName";
        public const string PROPERTY_POINTER_ROLE_NAME = "PointerRole";
        public const string PROPERTY_ARROW_ROLE_NAME = "ArrowRole";
    }
}
