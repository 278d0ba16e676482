/*
 * Resolves related shapes from the relationship text stored on each cached shape rather than from
 * geometry. GetRelatedShapeByPropertyString parses that text into shape ids for the requested
 * relation. GetFilteredRelatedShapeIds drops ids whose shape lists the other side as an outline
 * relation, so a shape on a container's outline is not also treated as its child or parent.
 * GetRelatedShapes resolves the remaining ids through CacheManager and wraps them. Parent lookup
 * is inverted: every shape on the page is asked whether it lists this one as a child.
 */
using EvsaNor.Managers;
using EvsaNor.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using EvsaNor.BpmnImportExport.BpmnImportExport;
using EvsaNor.BpmnImportExport.Container;
using EvsaNor.Models;
using App.Text;

namespace BpmnImport
{
    internal class ShapeRelationProvider : ContainerServiceBase, IContainerService
    {
        public List<VisioShapeExportWrapper> GetRelatedShapes(ShapeCached visioShape, string pageName, Relation relation)
        {
            // Parents are found by scanning the children lists of other shapes, not by reading
            // this shape's parent key.
            if (relation == Relation.Parent)
            {
                return GetParentShapes(visioShape, pageName);
            }

            HashSet<string> relatedIds = GetFilteredRelatedShapeIds(visioShape, relation);
            var relatedShapes = new List<VisioShapeExportWrapper>();
            // Ids are looked up on the given page; any id with no cached shape shrinks the result
            // and triggers the exception below.
            var relevantShapes = CacheManager.Instance.GetShapes(pageName, relatedIds.ToList());
            foreach (var relevanShape in relevantShapes)
            {
                var relatedShapeWrapper = new VisioShapeExportWrapper(pageName, relevanShape, this);
                relatedShapes.Add(relatedShapeWrapper);
            }
            if (relatedIds.Count != relatedShapes.Count)
            {
                //This is really unlucky, one shape is probably on the top of other, which results twice the same shape in last path splitPath
                throw new Exception("/Shape.ContainerServiceSelect.SomeShapesDoesNotFound.Msg");
            }
            {
                // Removes results whose own outline ids include this shape. Ids for OnTheLine were
                // not filtered earlier, so for that relation this pass is the only one that drops
                // them.
                var shapesNeedRemove = new List<VisioShapeExportWrapper>();
                foreach (var item in relatedShapes)
                {
                    //Couse of childs propertyes we need ignore thes shapes
                    try
                    {
                        // A result missing from the cache raises IsNotBpmnShape, which is
                        // swallowed, so that shape is kept.
                        if (IsContainerInOutlineProperty(pageName, visioShape.NameU, item.VisioShape.NameU))
                        {
                            shapesNeedRemove.Add(item);
                        }
                    }
                    catch (IsNotBpmnShape)
                    {
                    }
                }

                //we need remove the outline shapes from the start list
                shapesNeedRemove.ForEach((sr) => relatedShapes.Remove(sr));


                //We need ignore master choreograpguc connector contained into choreoghrapic task
                AddChoreographyChilds(pageName, visioShape, relatedShapes);

                return relatedShapes;
            }
        }

        /// <summary>
        /// Answers whether the shape named checkedShapeNameU lists shapeNameU among its outline
        /// (OnTheLine) relations; throws IsNotBpmnShape when the checked shape is not cached on
        /// that page.
        /// </summary>
        private bool IsContainerInOutlineProperty(string pageName, string shapeNameU, string checkedShapeNameU)
        {
            var checkedShape = CacheManager.Instance.GetShape(pageName, checkedShapeNameU);
            if (checkedShape == null)
            {
                throw new IsNotBpmnShape();
            }

            HashSet<string> outlineShapeIds = GetRelatedShapeByPropertyString(checkedShape, Relation.OnTheLine);
            if (outlineShapeIds.Contains(shapeNameU))
            {
                return true;
            }
            return false;
        }

        private HashSet<string> GetFilteredRelatedShapeIds(ShapeCached visioShape, Relation relation)
        {
            var filteredIds = new HashSet<string>();
            HashSet<string> relatedIds = GetRelatedShapeByPropertyString(visioShape, relation);
            foreach (var id in relatedIds)
            {
                // An id whose shape is not cached raises IsNotBpmnShape and is dropped, because
                // Add is skipped.
                try
                {
                    // For children, an id is dropped when that child lists this container on its
                    // outline; for parents, when this shape lists that parent on its outline.
                    // Lookups use visioShape.PageName.
                    if (relation == Relation.Child && IsContainerInOutlineProperty(visioShape.PageName, visioShape.NameU, id))
                    {
                        continue;
                    }
                    if (relation == Relation.Parent && IsContainerInOutlineProperty(visioShape.PageName, id, visioShape.NameU))
                    {
                        continue;
                    }
                    filteredIds.Add(id);
                }
                catch (IsNotBpmnShape)
                {
                }
            }
            return filteredIds;
        }

        private HashSet<string> GetRelatedShapeByPropertyString(ShapeCached visioShape, Relation relation)
        {

            // The keys select which named lists in the text are collected: one key for children,
            // one for parents and four for outline relations.
            var propKeys = new string[4];
            if (relation == Relation.Child)
            {
                propKeys = new[] { StringDecoder.pV() };
            }
            else if (relation == Relation.Parent)
            {
                propKeys = new[] { StringDecoder.pv() };
            }
            else if (relation == Relation.OnTheLine)
            {
                propKeys = new[] { StringDecoder.pW(), StringDecoder.pw(), StringDecoder.pX(), StringDecoder.px() };
            }

            var op = new[] { StringDecoder.gA(), StringDecoder.pY() };
            // RemoveEmptyEntries drops the empty pieces left between adjacent separators.
            string[] elements = visioShape.PropRelationships.Split(op, StringSplitOptions.RemoveEmptyEntries);
            var ret = new HashSet<string>();
            var parse = false;
            foreach (var e in elements)
            {
                // Order matters here. The ")" check runs first, so a closing token is never
                // collected. The key check runs last, so the key token itself is not collected but
                // starts collection of the tokens after it.
                if (e.Contains(")"))
                {
                    parse = false;
                }
                if (parse)
                {
                    // Example: for the tokens X, 'A', 'B', ) where X ends with a requested key,
                    // the set gets A and B; repeated ids collapse in the HashSet.
                    string value = e.Trim('\'');
                    ret.Add(value);
                }
                if (propKeys.ToList().Any(e.EndsWith))
                {
                    parse = true;
                }
            }
            return ret;
        }

        private List<VisioShapeExportWrapper> GetParentShapes(ShapeCached visioShape, string pageName)
        {
            List<VisioShapeExportWrapper> parentShapes = new List<VisioShapeExportWrapper>();
            // Shapes of that master never get parents here, as in the geometric provider.
            if (visioShape.MasterName == StringDecoder.DecodedString263())
            {
                return parentShapes;
            }
            // Every shape on the page is treated as a possible container, so each call parses and
            // filters the relationships of all the page's shapes.
            var container = CacheManager.Instance.Shapes.Where(p => p.Value.PageName == pageName).Select(p => p.Value);
            foreach (var containerShape in container)
            {
                HashSet<string> containedShapes = GetFilteredRelatedShapeIds(containerShape, Relation.Child);
                if (containedShapes.Contains(visioShape.NameU))
                {
                    var parentShapeWrapper = new VisioShapeExportWrapper(pageName, containerShape, this);
                    parentShapes.Add(parentShapeWrapper);
                }
            }

            return parentShapes;
        }


    }

}
