/*
 * Stores a snapshot of one Visio shape's values in plain properties: its names, page, text,
 * bounds, position and size, connection endpoints and colors. It also keeps a reference to the
 * interop Shape the values came from. Every property is a bare get/set over its own private field
 * with no checks, so keeping fields consistent with each other is left to whatever code fills the
 * object. ChildShapes lets instances nest into a tree of cached shapes.
 */
namespace EvsaNor
{
    using System.Collections.Generic;
    using System.Drawing;
    using Microsoft.Office.Interop.Visio;
    using System.Runtime.InteropServices;

    namespace Models
    {
        /// <summary>
        /// ComVisible(true) exposes this public class and its public properties to COM clients. No
        /// constructor is declared, so the implicit public parameterless one is what creates
        /// instances.
        /// </summary>
        [ComVisible(true)]
        public class ShapeCached
        {
            /// <summary>
            /// These four string identifiers stay null until set. Nothing here makes Id or NameU
            /// unique.
            /// </summary>
            private string _nameU, _pageName, _masterName, _id;
            private bool _hasMaster;
            /// <summary>
            /// This is null until a list is assigned, so readers must check before iterating.
            /// Nothing stops a shape from listing itself or an ancestor, which would make a
            /// recursive walk loop forever.
            /// </summary>
            private List<ShapeCached> _childShapes;
            /// <summary>
            /// Typed as object so any value fits; readers must cast it back to whatever type was
            /// stored.
            /// </summary>
            private object _jsonShape;
            /// <summary>
            /// Holds the live interop Shape next to the copied values, so the cached fields and the
            /// shape can drift apart if either changes after filling.
            /// </summary>
            private Shape _originalShape;
            private string _text;
            /// <summary>
            /// System.Drawing.Rectangle is a struct with integer coordinates. It defaults to all
            /// zeros rather than null, and fractional positions must be rounded or truncated by
            /// whoever builds it.
            /// </summary>
            private Rectangle _shapeRectangle;

            private string _propRelationships;

            /// <summary>
            /// Endpoint values default to 0, so an unset endpoint cannot be told apart from one at
            /// the origin.
            /// </summary>
            private string _propBeginTrigger;
            private string _propEndTrigger;
            private double _propBeginX;
            private double _propEndX;
            private double _propBeginY;
            private double _propEndY;

            private double _propPinX;
            private double _propPinY;
            /// <summary>
            /// Formula text is kept separately from the numeric PropPinX and PropPinY, and nothing
            /// here keeps the two in agreement.
            /// </summary>
            private string _propPinXFormulaU;
            private string _propPinYFormulaU;
            private double _propWidth;
            private double _propHeight;
            private double _propLocPinX;
            private double _propLocPinY;

            /// <summary>
            /// Colors are held as strings rather than Color values, so their format is whatever the
            /// filling code writes.
            /// </summary>
            private string _propFillForegnd;
            private string _propLineColor;
            private string _propFontColor;

            public string NameU
            {
                get { return _nameU; }
                set { _nameU = value; }
            }

            public string PageName
            {
                get { return _pageName; }
                set { _pageName = value; }
            }

            public string MasterName
            {
                get { return _masterName; }
                set { _masterName = value; }
            }

            public string Id
            {
                get { return _id; }
                set { _id = value; }
            }

            public bool HasMaster
            {
                get { return _hasMaster; }
                set { _hasMaster = value; }
            }

            public List<ShapeCached> ChildShapes
            {
                get { return _childShapes; }
                set { _childShapes = value; }
            }

            public object JsonShape
            {
                get { return _jsonShape; }
                set { _jsonShape = value; }
            }

            public Shape OriginalShape
            {
                get { return _originalShape; }
                set { _originalShape = value; }
            }

            public string Text
            {
                get { return _text; }
                set { _text = value; }
            }

            /// <summary>
            /// The getter returns a copy of the struct, so its members cannot be changed in place
            /// through this property. Assign a whole new Rectangle instead.
            /// </summary>
            public Rectangle ShapeRectangel
            {
                get { return _shapeRectangle; }
                set { _shapeRectangle = value; }
            }

            public string PropRelationships
            {
                get { return _propRelationships; }
                set { _propRelationships = value; }
            }      
            
            public string PropBeginTrigger
            {
                get { return _propBeginTrigger; }
                set { _propBeginTrigger = value; }
            }      
            
            public string PropEndTrigger
            {
                get { return _propEndTrigger; }
                set { _propEndTrigger = value; }
            }

            public double PropBeginX
            {
                get { return _propBeginX; }
                set { _propBeginX = value; }
            }

            public double PropEndX
            {
                get { return _propEndX; }
                set { _propEndX = value; }
            }

            public double PropBeginY
            {
                get { return _propBeginY; }
                set { _propBeginY = value; }
            }

            public double PropEndY
            {
                get { return _propEndY; }
                set { _propEndY = value; }
            }

            /// <summary>
            /// No unit conversion happens here; these doubles carry whatever units the filler read,
            /// and they default to 0.
            /// </summary>
            public double PropPinX
            {
                get { return _propPinX; }
                set { _propPinX = value; }
            }

            public double PropPinY
            {
                get { return _propPinY; }
                set { _propPinY = value; }
            }

            public string PropPinXFormulaU
            {
                get { return _propPinXFormulaU; }
                set { _propPinXFormulaU = value; }
            }
            public string PropPinYFormulaU
            {
                get { return _propPinYFormulaU; }
                set { _propPinYFormulaU = value; }
            }
            
            public double PropWidth
            {
                get { return _propWidth; }
                set { _propWidth = value; }
            }

            public double PropHeight
            {
                get { return _propHeight; }
                set { _propHeight = value; }
            }

            public double PropLocPinX
            {
                get { return _propLocPinX; }
                set { _propLocPinX = value; }
            }

            public double PropLocPinY
            {
                get { return _propLocPinY; }
                set { _propLocPinY = value; }
            }

            public string PropFillForegnd
            {
                get { return _propFillForegnd; }
                set { _propFillForegnd = value; }
            }

            public string PropLineColor
            {
                get { return _propLineColor; }
                set { _propLineColor = value; }
            }
            /// <summary>
            /// Like every property in the class, this stores the value exactly as given, including
            /// null.
            /// </summary>
            public string PropFontColor
            {
                get { return _propFontColor; }
                set { _propFontColor = value; }
            }
        }
    }
}
