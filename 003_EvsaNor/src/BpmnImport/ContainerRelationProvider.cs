/*
 * Finds shapes related to a Visio shape by comparing cached bounding rectangles on the same page:
 * shapes inside a container, containers enclosing a shape, and shapes straddling its outline.
 * GetRelatedShapes dispatches on the Relation value to one geometric search, and each search scans
 * the whole CacheManager shape cache. Every result is wrapped in a VisioShapeExportWrapper built
 * with this provider. That wrapper asks for its own children, so wrapping a shape recursively
 * computes its containment subtree.
 */
using EvsaNor.Managers;
using EvsaNor.Models;
using EvsaNor.Utils;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using EvsaNor.BpmnImportExport.BpmnImportExport;
using EvsaNor.BpmnImportExport.Container;
using App.Text;

namespace BpmnImport
{
    internal class ContainerRelationProvider : ContainerServiceBase, IContainerService
    {
        public List<VisioShapeExportWrapper> GetRelatedShapes(ShapeCached visioShape, string pageName, Relation relation)
        {
            // Stays null for any relation other than the three handled here.
            List<VisioShapeExportWrapper> relatedShapes = null;
            if (relation == Relation.Child)
            {
                relatedShapes = GetChilds(visioShape, pageName);
                // For children, the containment list is then passed to AddChoreographyChilds
                // together with the shape.
                AddChoreographyChilds(pageName, visioShape, relatedShapes);
            }
            else if (relation == Relation.Parent)
            {
                relatedShapes = GetParentShapes(visioShape, pageName);
            }
            else if (relation == Relation.OnTheLine)
            {
                relatedShapes = GetOnTheLineShapes(visioShape, pageName);
            }
            return relatedShapes;
        }

        /// <summary>
        /// Master names that count as containers; GetChilds returns an empty list for any other
        /// master.
        /// </summary>
        readonly string[] 
        containerTypes = {
            StringDecoder.DecodedString116(),
            StringDecoder.EE(),
            StringDecoder.FQ()};

        /// <summary>
        /// Send back the shapes that are contained in the Pool, Process or Lane shape that 
        /// we got from the function parameter.
        /// </summary>
        private List<VisioShapeExportWrapper> GetChilds(ShapeCached visioShape, string pageName)
        {
            List<VisioShapeExportWrapper> childShapes = new List<VisioShapeExportWrapper>();
            // Non-container shapes have no children here, which also ends the recursive child
            // building in the wrappers.
            if (!containerTypes.Contains(visioShape.MasterName))
            {
                return childShapes;
            }

            foreach (var cacheShape in CacheManager.Instance.Shapes)
            {
                if (cacheShape.Value == visioShape)
                {
                    continue;
                }
                // Flow elements and the one extra master are never reported as children.
                if (BpmnJsonHelper.VisioFlowElements.Contains(cacheShape.Value.MasterName) ||
                    cacheShape.Value.MasterName == StringDecoder.DecodedString263())
                {
                    continue;
                }
                // Filtering uses the shapes' own PageName, while pageName is only handed on to the
                // wrappers.
                if (visioShape.PageName != cacheShape.Value.PageName)
                {
                    continue;
                }
                // Rectangle.Contains is inclusive, so a shape with exactly the same rectangle as
                // the container also counts as its child.
                if (visioShape.ShapeRectangel.Contains(cacheShape.Value.ShapeRectangel))
                {
                    var childShapeWrapper = new VisioShapeExportWrapper(pageName, cacheShape.Value, this);
                    childShapes.Add(childShapeWrapper);
                }
            }

            return childShapes;
        }

        /// <summary>
        /// Send back the container Shapes where the shape you pass as paramter is placed into.
        /// </summary>
        private List<VisioShapeExportWrapper> GetParentShapes(ShapeCached visioShape, string pageName)
        {
            List<VisioShapeExportWrapper> parentShapes = new List<VisioShapeExportWrapper>();
            // Flow elements and that master have no parents. Any other shape gets every enclosing
            // shape, not just the nearest, since every containing rectangle matches.
            if (BpmnJsonHelper.VisioFlowElements.Contains(visioShape.MasterName) ||
                visioShape.MasterName == StringDecoder.DecodedString263())
            {
                return parentShapes;
            }

            foreach (var cachedShape in CacheManager.Instance.Shapes)
            {
                if (cachedShape.Value == visioShape)
                {
                    continue;
                }
                if (BpmnJsonHelper.VisioFlowElements.Contains(cachedShape.Value.MasterName))
                {
                    continue;
                }
                if (cachedShape.Value.MasterName == StringDecoder.DecodedString263())
                {
                    continue;
                }
                if (visioShape.PageName != cachedShape.Value.PageName)
                {
                    continue;
                }
                // Example: for a task inside a lane that lies inside a pool, both the lane and the
                // pool are returned.
                if (cachedShape.Value.ShapeRectangel.Contains(visioShape.ShapeRectangel))
                {
                    var parentShapeWrapper = new VisioShapeExportWrapper(pageName, cachedShape.Value, this);
                    parentShapes.Add(parentShapeWrapper);
                }
            }

            return parentShapes;
        }


        private List<VisioShapeExportWrapper> GetOnTheLineShapes(ShapeCached visioShape, string pageName)
        {
            List<VisioShapeExportWrapper> parentShapes = new List<VisioShapeExportWrapper>();

            foreach (var cachedShape in CacheManager.Instance.Shapes)
            {
                if (cachedShape.Value == visioShape)
                {
                    continue;
                }
                if (BpmnJsonHelper.VisioFlowElements.Contains(cachedShape.Value.MasterName))
                {
                    continue;
                }
                if (visioShape.PageName != cachedShape.Value.PageName)
                {
                    continue;
                }
                Rectangle parentShapeRect = cachedShape.Value.ShapeRectangel;
                // A candidate qualifies only when it overlaps the shape, neither rectangle
                // contains the other, and it is strictly wider. For a shape lying across the
                // border of a wider lane, the lane is returned; a narrower or equally wide
                // overlapping shape is not.
                if (parentShapeRect.IntersectsWith(visioShape.ShapeRectangel))
                {
                    Rectangle outLineRect = cachedShape.Value.ShapeRectangel;
                    //We don't want the inner shapes
                    if (!outLineRect.Contains(visioShape.ShapeRectangel))
                    {
                        // Excludes shapes lying wholly inside this one.
                        if (!visioShape.ShapeRectangel.Contains(cachedShape.Value.ShapeRectangel))
                        {
                            if (visioShape.PropWidth < cachedShape.Value.PropWidth)
                            {
                                var parentShapeWrapper = new VisioShapeExportWrapper(pageName, cachedShape.Value, this);
                                parentShapes.Add(parentShapeWrapper);
                            }
                        }
                    }
                }
            }

            return parentShapes;
        }
    }

}
