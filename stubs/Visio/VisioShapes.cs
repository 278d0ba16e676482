// Part of the Visio stand-in host (Visio itself is a host program and is not rebuilt).
//
// The shapes of a page, a group or a master (the Visio Shapes interface), counted from 1 and found
// by index, Name, NameU or NameID; ItemFromID looks into groups too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Visio;

namespace VisioStandIn
{
    internal sealed class VisioShapes : Shapes
    {
        private readonly List<VisioShape> _items = new List<VisioShape>();

        public int Count
        {
            get { return _items.Count; }
        }

        public Shape this[object Index]
        {
            get
            {
                string name = Index as string;
                if (name != null)
                {
                    VisioShape named = _items.FirstOrDefault(s => string.Equals(s.NameU, name, StringComparison.OrdinalIgnoreCase))
                        ?? _items.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase))
                        ?? _items.FirstOrDefault(s => string.Equals(s.NameID, name, StringComparison.OrdinalIgnoreCase));
                    if (named == null)
                    {
                        throw new ArgumentException("No shape named " + name + ".");
                    }
                    return named;
                }
                int index = Convert.ToInt32(Index, System.Globalization.CultureInfo.InvariantCulture);
                if (index < 1 || index > _items.Count)
                {
                    throw new ArgumentException("No shape number " + index + " (there are " + _items.Count + ").");
                }
                return _items[index - 1];
            }
        }

        internal IList<VisioShape> Items
        {
            get { return _items; }
        }

        public Shape get_ItemFromID(int nID)
        {
            VisioShape shape = AllShapes().FirstOrDefault(s => s.ID == nID);
            if (shape == null)
            {
                throw new ArgumentException("No shape with ID " + nID + ".");
            }
            return shape;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.ToList().GetEnumerator();
        }

        /// <summary>
        /// These shapes and, depth first, the shapes of their groups.
        /// </summary>
        internal IEnumerable<VisioShape> AllShapes()
        {
            foreach (VisioShape shape in _items)
            {
                yield return shape;
                foreach (VisioShape member in shape.SubShapes.AllShapes())
                {
                    yield return member;
                }
            }
        }

        internal void Add(VisioShape shape)
        {
            _items.Add(shape);
        }

        internal void Remove(VisioShape shape)
        {
            _items.Remove(shape);
        }
    }
}
