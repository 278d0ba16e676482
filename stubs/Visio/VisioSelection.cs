// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// A set of selected shapes (the Visio Selection interface), counted from 1. A window hands out a
// copy of its selection; to change what is selected, select through the window or set its
// Selection.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioSelection : Selection
    {
        /// <summary>visDeselect</summary>
        public const short ActionDeselect = 1;

        /// <summary>visSelect</summary>
        public const short ActionSelect = (short)VisSelectArgs.visSelect;

        /// <summary>visSelectAll (not known for sure)</summary>
        public const short ActionSelectAll = 4;

        /// <summary>visDeselectAll</summary>
        public const short ActionDeselectAll = 256;

        private readonly VisioWindow _window;
        private readonly List<VisioShape> _shapes;

        public VisioSelection(VisioWindow window, IEnumerable<VisioShape> shapes)
        {
            _window = window;
            _shapes = shapes.ToList();
        }

        public int Count
        {
            get { return _shapes.Count; }
        }

        public Shape this[int Index]
        {
            get { return _shapes[Index - 1]; }
        }

        internal IList<VisioShape> Shapes
        {
            get { return _shapes; }
        }

        internal VisioWindow Window
        {
            get { return _window; }
        }

        public IEnumerator GetEnumerator()
        {
            return _shapes.ToList().GetEnumerator();
        }

        public void Select(Shape SheetObject, short SelectAction)
        {
            Apply((VisioShape)SheetObject, SelectAction, null);
        }

        /// <summary>
        /// Applies a select action (visSelect, visDeselect, visSelectAll, visDeselectAll) and tells
        /// whether the selection changed. Select all takes the shapes of <paramref name="page"/>.
        /// </summary>
        internal bool Apply(VisioShape shape, short action, VisioPage page)
        {
            List<VisioShape> before = _shapes.ToList();
            if ((action & ActionDeselectAll) != 0)
            {
                _shapes.Clear();
            }
            if ((action & 0xFF) == ActionDeselect)
            {
                _shapes.Remove(shape);
            }
            else if ((action & 0xFF) == ActionSelectAll && page != null)
            {
                _shapes.Clear();
                _shapes.AddRange(page.HostShapes.Items);
            }
            else if ((action & 0xFF) != 0 && shape != null && !_shapes.Contains(shape))
            {
                _shapes.Add(shape);
            }
            return !before.SequenceEqual(_shapes);
        }
    }
}
