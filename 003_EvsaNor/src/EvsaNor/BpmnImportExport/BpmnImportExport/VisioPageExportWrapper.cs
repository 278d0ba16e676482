/*
 * Builds a tree of export wrappers for the shapes of one page and offers lookup and removal over
 * that tree. The constructor takes every cached shape on the page that has no parent relation as a
 * root, and wraps it with the container service. It then reshapes the tree in a fixed order. First
 * it moves certain child shapes, chosen by master, up to root level. Then it sets parent links,
 * lifts flow-element children to roots, and drops repeated shapes by their original ID.
 * FindByIdInTree and RemoveFromTree later walk the finished tree depth-first from RootShapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Text;
using EvsaNor.BpmnImportExport.Container;
using EvsaNor.Managers;
using EvsaNor.Models;
using EvsaNor.Utils;

namespace EvsaNor.BpmnImportExport.BpmnImportExport
{
    /// <summary>
    /// Wraps the first depth of children of a visio page. It has the tree representation of the visio shapes.
    /// </summary>
    public class VisioPageExportWrapper
    {
        /// <summary>
        /// After construction this holds the parentless shapes plus every node promoted out of a
        /// subtree.
        /// </summary>
        public List<VisioShapeExportWrapper> RootShapes { get; set; }
        private string _pageName { get; set; }

        public VisioPageExportWrapper(string pageName, IContainerService containerService)
        {
            _pageName = pageName;
            RootShapes = new List<VisioShapeExportWrapper>();
            IEnumerable<ShapeCached> enm = CacheManager.Instance.Shapes.Where(st => st.Value.PageName == pageName)
                .Select(s => s.Value);
            foreach (ShapeCached shape in enm)
            {
                if (containerService.GetRelatedShapes(shape, pageName, Relation.Parent).Count == 0)
                {
                    VisioShapeExportWrapper vso = new VisioShapeExportWrapper(pageName, shape, containerService);
                    RootShapes.Add(vso);
                }
            }
            MoveVisibleAssociations();
            // Parents are assigned after the move step but before flow elements are lifted out, so
            // a lifted flow element keeps its old container as Parent.
            RootShapes.ForEach(rs => UpdateParents(rs, null));
            Dictionary<string, VisioShapeExportWrapper> temp = new Dictionary<string, VisioShapeExportWrapper>();
            RootShapes.ForEach(rs => temp = GetAssociationsFilterByMaster(rs, temp));
            // Union drops repeats using the element type's default equality, so a flow element
            // that is already a root is not added twice.
            RootShapes = RootShapes.Union(temp.Values)
                .ToList();
            CleanTreeFromBpmn();
        }


        /// <summary>
        /// Searches roots in list order, depth-first, and returns the first node whose Id matches,
        /// or null when none does.
        /// </summary>
        public VisioShapeExportWrapper FindByIdInTree(string id)
        {
            VisioShapeExportWrapper vso = null;
            foreach (VisioShapeExportWrapper rootShape in RootShapes)
            {
                vso = PrvFindByIdInTreeRec(id, rootShape);
                if (vso != null) return vso;
            }
            return vso;
        }

        private VisioShapeExportWrapper PrvFindByIdInTreeRec(string id, VisioShapeExportWrapper node)
        {
            if (node.VisioShape.Id == id) return node;
            VisioShapeExportWrapper vso = null;
            foreach (VisioShapeExportWrapper child in node.Childs)
            {
                vso = PrvFindByIdInTreeRec(id, child);
                if (vso != null) return vso;
            }
            return null;
        }


        /// <summary>
        /// One register is shared across all roots, so a shape ID reached a second time anywhere in
        /// a child walk is caught.
        /// </summary>
        private void CleanTreeFromBpmn()
        {
            Dictionary<int, string> _dictRegister = new Dictionary<int, string>();
            foreach (VisioShapeExportWrapper shape in RootShapes)
            {
                RegisterIdsAndRemoveBpmnChilds(shape, _dictRegister);
            }
        }

        private Dictionary<int, string> RegisterIdsAndRemoveBpmnChilds(VisioShapeExportWrapper shape,
            Dictionary<int, string> dict)
        {
            // Dictionary.Add throws ArgumentException on a repeated key. That throw happens before
            // the node's own children are visited, so the caller drops the repeated node together
            // with its whole subtree.
            dict.Add(shape.VisioShape.OriginalShape.ID, StringDecoder.DecodedString110());
            List<VisioShapeExportWrapper> toRemove = new List<VisioShapeExportWrapper>();
            foreach (VisioShapeExportWrapper vso in shape.Childs)
            {
                try
                {
                    dict.Union(RegisterIdsAndRemoveBpmnChilds(vso, dict));
                }
                catch (ArgumentException)
                {
                    toRemove.Add(vso);
                }
            }
            foreach (VisioShapeExportWrapper vsoToRemove in toRemove)
            {
                // Removal waits until the loop ends, because changing Childs while it is being
                // enumerated would throw.
                shape.Childs.Remove(vsoToRemove);
            }
            return dict;
        }

        /// <summary>
        /// Detaches every child whose master is in VisioFlowElements and collects it by Id, keeping
        /// the first one seen. The recursion then goes only into the children that remain, so the
        /// children of a detached flow element are not scanned.
        /// </summary>
        private Dictionary<string, VisioShapeExportWrapper> GetAssociationsFilterByMaster(
            VisioShapeExportWrapper shape, Dictionary<string, VisioShapeExportWrapper> dictReturn)
        {
            List<VisioShapeExportWrapper> toAdd = new List<VisioShapeExportWrapper>();
            foreach (VisioShapeExportWrapper vso in shape.Childs)
            {
                if (vso.VisioShape.HasMaster && BpmnJsonHelper.VisioFlowElements.Contains(vso.VisioShape.MasterName))
                {
                    if (!dictReturn.ContainsKey(vso.VisioShape.Id)) dictReturn[vso.VisioShape.Id] = vso;
                    toAdd.Add(vso);
                }
            }
            shape.Childs.RemoveAll(vso => toAdd.Contains(vso));
            shape.Childs.ForEach(vso => dictReturn.Union(GetAssociationsFilterByMaster(vso, dictReturn)));
            return dictReturn;
        }

        private void UpdateParents(VisioShapeExportWrapper shape, VisioShapeExportWrapper parent)
        {
            shape.Parent = parent;
            shape.Childs.ForEach(vso => UpdateParents(vso, shape));
        }

        private void MoveVisibleAssociations()
        {
            List<VisioShapeExportWrapper> shapesToAdd = new List<VisioShapeExportWrapper>();
            foreach (VisioShapeExportWrapper node in RootShapes)
            {
                // Nodes are gathered first and added afterwards, because adding to RootShapes
                // while iterating over it would throw.
                shapesToAdd = shapesToAdd.Union(PrivateMoveVisibleAssociations(node))
                    .ToList();
            }
            foreach (VisioShapeExportWrapper node in shapesToAdd)
            {
                RootShapes.Add(node);
            }
        }

        private List<VisioShapeExportWrapper> PrivateMoveVisibleAssociations(VisioShapeExportWrapper node)
        {
            List<VisioShapeExportWrapper> vso = new List<VisioShapeExportWrapper>();
            List<VisioShapeExportWrapper> toRemove = new List<VisioShapeExportWrapper>();
            foreach (VisioShapeExportWrapper child in node.Childs)
            {
                // A child with this master is cut from its parent unless the parent's master
                // equals DecodedString424(). It is promoted to root only when the parent is itself
                // a root; deeper ones are simply dropped.
                if (child.VisioShape.MasterName == StringDecoder.DecodedString220())
                {
                    if (node.VisioShape.MasterName != StringDecoder.DecodedString424())
                    {
                        toRemove.Add(child);
                        if (RootShapes.Contains(node))
                        {
                            vso.Add(child);
                        }
                    }
                }
                else
                {
                    // Other children are removed when their NameU appears below the parent's
                    // direct children, or when their master equals DecodedString263().
                    if (FinderExistenceOfShapeInSubtree(child.VisioShape.NameU, node, true)
                        || child.VisioShape.MasterName == StringDecoder.DecodedString263())
                    {
                        toRemove.Add(child);
                    }
                }
            }
            toRemove.ForEach(tr => node.Childs.Remove(tr));
            foreach (VisioShapeExportWrapper child in node.Childs)
            {
                vso = vso.Union(PrivateMoveVisibleAssociations(child))
                    .ToList();
            }
            return vso;
        }

        /// <summary>
        /// With isRecall true, the direct children of subTree are not compared, only their
        /// descendants. Example: A has child B named "X", and B has child C named "X". Checking B
        /// against A skips B itself, recurses into B, matches C, and so removes B.
        /// </summary>
        private bool FinderExistenceOfShapeInSubtree(string nameU, VisioShapeExportWrapper subTree, bool isRecall)
        {
            foreach (VisioShapeExportWrapper treeNode in subTree.Childs)
            {
                if (treeNode.VisioShape.NameU == nameU
                    && !isRecall)
                {
                    return true;
                }
                bool res = FinderExistenceOfShapeInSubtree(nameU, treeNode, false);
                if (res) return true;
            }
            return false;
        }

        /// <summary>
        /// A null whereToRemove starts the walk at every root. Root shapes themselves are never
        /// removed, only children whose NameU matches shapeToRemove's NameU.
        /// </summary>
        public void RemoveFromTree(VisioShapeExportWrapper shapeToRemove, VisioShapeExportWrapper whereToRemove)
        {
            List<VisioShapeExportWrapper> toRemove = new List<VisioShapeExportWrapper>();
            if (whereToRemove != null)
            {
                foreach (VisioShapeExportWrapper vso in whereToRemove.Childs)
                {
                    if (shapeToRemove.VisioShape.NameU == vso.VisioShape.NameU)
                    {
                        // Under a container whose master equals DecodedString424(), matching
                        // children with master DecodedString131() or DecodedString425() are kept.
                        if (whereToRemove.VisioShape.MasterName == StringDecoder.DecodedString424() && 
                            (vso.VisioShape.MasterName == StringDecoder.DecodedString131() || 
                            vso.VisioShape.MasterName == StringDecoder.DecodedString425())) 
                            continue;    
                        toRemove.Add(vso);
                    }
                }
            }
            // When whereToRemove is null, toRemove stays empty, so this line removes nothing.
            toRemove.ForEach(remove => whereToRemove.Childs.Remove(remove));
            if (whereToRemove == null)
            {
                foreach (VisioShapeExportWrapper vsw in RootShapes)
                {
                    RemoveFromTree(shapeToRemove, vsw);
                }
            }
            else
            {
                whereToRemove.Childs.ForEach(vso => RemoveFromTree(shapeToRemove, vso));
            }
        }
    }
}
