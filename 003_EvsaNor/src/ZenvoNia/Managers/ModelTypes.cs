// The add-in's own ZenvoNia.Managers.ModelTypes (missing from the tree), written from its callers (AttributeEditorAction).
namespace ZenvoNia.Managers
{
    /// <summary>
    /// Types of the models that the add-in's editors work on.
    /// </summary>
    public static class ModelTypes
    {
        /// <summary>
        /// Attribute editor types and the element paths that AttributeEditorAction.isUseByWhat looks for.
        /// </summary>
        public static class AttributeEditors
        {
            /// <summary>
            /// Attribute editor type of an application system; the type name that isUseByWhat is asked with.
            /// </summary>
            public const string ApplicationSystem = "ApplicationSystem";

            /// <summary>
            /// Attribute editor type of an element.
            /// </summary>
            public const string Element = "Element";

            /// <summary>
            /// Path of the element id.
            /// </summary>
            public const string ElementId = "ElementId";

            /// <summary>
            /// Attribute editor type of a group.
            /// </summary>
            public const string Group = "Group";

            /// <summary>
            /// Path of the group id.
            /// </summary>
            public const string GroupId = "GroupId";

            /// <summary>
            /// Path of the outgoing links of a group.
            /// </summary>
            public const string GroupOutgoingLinks = "GroupOutgoingLinks";

            /// <summary>
            /// Path of the ids of the outgoing links of a group.
            /// </summary>
            public const string GroupOutgoingLinksId = "GroupOutgoingLinksId";

            /// <summary>
            /// Attribute editor type of a group link.
            /// </summary>
            public const string GroupLink = "GroupLink";

            /// <summary>
            /// Attribute editor type of a data object.
            /// </summary>
            public const string DataObject = "DataObject";

            /// <summary>
            /// Attribute editor type of a cardinality.
            /// </summary>
            public const string Cardinality = "Cardinality";

            /// <summary>
            /// Attribute editor type of a description.
            /// </summary>
            public const string Description = "Description";

            /// <summary>
            /// Attribute editor type of a property container.
            /// </summary>
            public const string PropertyContainer = "PropertyContainer";

            /// <summary>
            /// Path of the target element of a link.
            /// </summary>
            public const string ToElement = "ToElement";

            /// <summary>
            /// Path of the target element id of a link.
            /// </summary>
            public const string ToElementId = "ToElementId";

            /// <summary>
            /// Path of the outgoing links.
            /// </summary>
            public const string OutgoingLinks = "OutgoingLinks";

            /// <summary>
            /// Path of the ids of the outgoing links.
            /// </summary>
            public const string OutgoingLinksId = "OutgoingLinksId";

            /// <summary>
            /// Path of an unresolved element.
            /// </summary>
            public const string UnresolvedElement = "UnresolvedElement";

            /// <summary>
            /// Path of the id of an unresolved element.
            /// </summary>
            public const string UnresolvedElementId = "UnresolvedElementId";

            /// <summary>
            /// Property of a child that names its parent of type CSA_CIM_GARLATOR.
            /// </summary>
            public const string ChildrenOf_typeCSA_CIM_GARLATOR = "ChildrenOf_typeCSA_CIM_GARLATOR";

            /// <summary>
            /// Property of a child that names its parent of type GARLATOR.
            /// </summary>
            public const string ChildrenOf_typeGARLATOR = "ChildrenOf_typeGARLATOR";

            /// <summary>
            /// Answer of isUseByWhat for a type that nothing uses.
            /// </summary>
            public const string No = "No";
        }
    }
}
