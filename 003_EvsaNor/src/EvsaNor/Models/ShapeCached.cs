/*
 * Holds one shape's cached values as CacheManager builds them: its names and id, its text, a
 * reference to the Visio shape, values read from its cells, and its mapped subshapes.
 */
using Microsoft.Office.Interop.Visio;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace EvsaNor.Models
{
    public class ShapeCached
    {
        public string NameU { get; set; }
        public string PageName { get; set; }
        public string MasterName { get; set; }
        public string Id { get; set; }
        public bool HasMaster { get; set; }
        public List<ShapeCached> ChildShapes { get; set; }

        public Object JsonShape { get; set; }
        public Shape OriginalShape { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// Measured in thousandths of an inch, with Y counted down from the top of the page, as
        /// CacheManager computes it.
        /// </summary>
        public Rectangle ShapeRectangel { get; set; }

        public string PropRelationships { get; set; }
        public string PropBeginTrigger { get; set; }
        public string PropEndTrigger { get; set; }
        public double PropBeginX { get; set; }
        public double PropEndX { get; set; }
        public double PropBeginY { get; set; }
        public double PropEndY { get; set; }
        public double PropPinX { get; set; }
        public double PropPinY { get; set; }
        public string PropPinXFormulaU { get; set; }
        public string PropPinYFormulaU { get; set; }
        public double PropWidth { get; set; }
        public double PropHeight { get; set; }
        public double PropLocPinX { get; set; }
        public double PropLocPinY { get; set; }

        /// <summary>
        /// CreateCachedShape leaves these three unset, so they stay null unless other code fills
        /// them.
        /// </summary>
        public string PropFillForegnd { get; set; }
        public string PropLineColor { get; set; }
        public string PropFontColor { get; set; }

    }
}
