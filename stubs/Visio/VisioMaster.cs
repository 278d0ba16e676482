// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A master of a document's stencil (the Visio Master interface): one master shape (with its
// sub-shapes) whose cells and text every instance inherits. Open gives the master itself to edit
// and Close ends the edit; there is no separate copy.
using System;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioMaster : Master
    {
        private readonly VisioDocument _document;
        private readonly string _name;
        private readonly string _nameU;
        private readonly VisioShapes _shapes = new VisioShapes();
        private int _nextShapeId = 1;

        public VisioMaster(VisioDocument document, string name, string nameU, bool oneD)
        {
            _document = document;
            _name = name;
            _nameU = nameU ?? name;
            VisioShape masterShape = new VisioShape(document, null, this, this, TakeShapeId(0), oneD ? SheetKind.Shape1D : SheetKind.Shape2D, null);
            masterShape.SetNames(_name, _nameU);
            _shapes.Add(masterShape);
        }

        public string Name
        {
            get { return _name; }
        }

        public string NameU
        {
            get { return _nameU; }
        }

        public Shapes Shapes
        {
            get { return _shapes; }
        }

        internal VisioDocument HostDocument
        {
            get { return _document; }
        }

        internal VisioShapes HostShapes
        {
            get { return _shapes; }
        }

        internal VisioShape MasterShape
        {
            get { return _shapes.Items[0]; }
        }

        public void Close()
        {
        }

        public Master Open()
        {
            return this;
        }

        /// <summary>
        /// A copy of a master (of another document) for <paramref name="document"/>'s stencil.
        /// </summary>
        internal static VisioMaster CopyOf(VisioMaster source, VisioDocument document)
        {
            VisioShape sourceShape = source.MasterShape;
            VisioMaster copy = new VisioMaster(document, source.Name, source.NameU, sourceShape.Kind == SheetKind.Shape1D);
            VisioShape shape = copy.MasterShape;
            shape.Sheet.CopyFrom(sourceShape.Sheet, true);
            shape.LoadText(sourceShape.Text);
            foreach (VisioShape member in sourceShape.SubShapes.Items)
            {
                VisioShape memberCopy = ShapeCopier.Copy(member, document, null, copy, shape, null, true);
                memberCopy.SetNames(member.OwnName, member.OwnNameU);
                shape.SubShapes.Add(memberCopy);
            }
            return copy;
        }

        internal int TakeShapeId(int wanted)
        {
            if (wanted > 0)
            {
                _nextShapeId = Math.Max(_nextShapeId, wanted + 1);
                return wanted;
            }
            return _nextShapeId++;
        }
    }
}
