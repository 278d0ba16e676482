/*
 * Wraps a cached Visio shape for export, together with its child shapes, its parent link and
 * outgoing ids to attach. The constructor asks the given IContainerService for Child relations.
 * That service wraps each child the same way, so building one wrapper builds its whole child tree.
 * Parent is not set by the constructor and stays null until assigned.
 */
using System.Collections.Generic;
using EvsaNor.BpmnImportExport.Container;
using EvsaNor.Models;

namespace EvsaNor.BpmnImportExport.BpmnImportExport
{
    public class VisioShapeExportWrapper
    {


        private List<VisioShapeExportWrapper> childs;
        private string _pageName;
        private ShapeCached _visioShape;
        private VisioShapeExportWrapper parent;
        private List<string> _outgoingIdForAttach;

        public VisioShapeExportWrapper(string pageName, ShapeCached visioShape, IContainerService containerService)
        {
            // Starts as an empty list, so callers can add ids without a null check.
            OutgoingIdForAttach = new List<string>();
            _pageName = pageName;
            _visioShape = visioShape;
            var childs = containerService.GetRelatedShapes(visioShape, pageName, Relation.Child);
            this.childs = childs;
        }

        public ShapeCached VisioShape
        {
            get
            {
                return _visioShape;
            }
        }

        public VisioShapeExportWrapper Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                this.parent = value;
            }
        }

        public List<VisioShapeExportWrapper> Childs
        {
            get
            {
                return this.childs;
            }
        }

        public List<string> OutgoingIdForAttach
        {
            get
            {
                return _outgoingIdForAttach;
            }
            set
            {
                _outgoingIdForAttach = value;
            }
        }

    }
}
