/*
 * Rewrites a dropped shape's JSON tree in place: each shape's parent moves into a new properties
 * object, gets a fresh id, the root alone is offset to the drop point, then children recurse and
 * converted connectors and a default style are added.
 */
namespace EvsaNor.Accelerators
{
    using System;
    using System.Reflection;
    using EvsaNor.Models;
    using Microsoft.Office.Interop.Visio;
    using Newtonsoft.Json.Linq;

    internal partial class DropAccelerator
    {
        [Obfuscation(Exclude = true)]
        private void AddShapeProps(dynamic jsonShape, bool isRoot = false)
        {
            jsonShape.properties = new JObject();

            jsonShape.properties._parent = jsonShape.parent;

            // The parent is copied before being cleared below, and a swimlane parent is recorded
            // as dropPlus1.
            jsonShape.properties._parent = jsonShape.properties._parent == "swimlane" ? "dropPlus1" : jsonShape.properties._parent;

            jsonShape.parent = null;

            if (jsonShape.data == null)
            {
                jsonShape.data = new JObject();
            }

            // This reads the top-level _parent, not properties._parent; without one, the id is the
            // shape-text prefix plus a new GUID.
            if (jsonShape._parent != null)
            {
                jsonShape.id = GetNewShapeId(jsonShape._parent._id);
            }
            else
            {
                jsonShape.id = ShapeType.ShapeText + Guid.NewGuid();
            }

            if (isRoot)
            {
                jsonShape.geometry.position.x += _x * 92.0;

                // With _y = 2 and _pageHeight = 500, y -= 184 - 500, so y grows by 316.
                jsonShape.geometry.position.y -= _y * 92.0 - _pageHeight;

                jsonShape.geometry.localPosition.x += _x * 92.0;

                jsonShape.geometry.localPosition.y -= _y * 92.0 - _pageHeight;
            }

            if (jsonShape.children != null)
            {
                foreach (var child in jsonShape.children)
                {
                    // Children recurse with isRoot false, so only the root shifts.
                    AddShapeProps(child);
                }
            }

            if (jsonShape.connectors != null)
            {
                if (jsonShape.children == null)
                {
                    jsonShape.children = new JArray();
                }

                foreach (var connector in jsonShape.connectors)
                {
                    // Connectors are added after the child loop, so AddShapeProps never processes
                    // them.
                    jsonShape.children.Add(CreateConnectorShape(connector));
                }
            }

            if (jsonShape.style == null)
            {
                jsonShape.style = DynamicJsonDiagram.GetNewShape().style;
            }
        }
    }
}
