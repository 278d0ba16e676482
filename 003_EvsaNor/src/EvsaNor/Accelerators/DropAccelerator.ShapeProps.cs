/*
 * Prepares one shape JSON, and recursively its Container entries, for the page importer. The label
 * becomes Properties.Name, an ID is assigned, root shapes are shifted onto the page, Children are
 * converted and appended to Container, and a missing Style comes from the default shape.
 */
using System;
using System.Windows.Forms;
using OVS = Microsoft.Office.Interop.Visio;
using EvsaNor.Models;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Reflection;
using App.Text;

namespace EvsaNor.Accelerators
{
    internal partial class DropAccelerator
    {

        #region AddShapeProps

        [System.Reflection.Obfuscation(Exclude = true)]
        void AddShapeProps(dynamic jsonShape, bool isRoot = false)
        {
            jsonShape.Properties = new JObject();
            jsonShape.Properties.Name = jsonShape.Label;
            jsonShape.Properties.Name = jsonShape.Properties.Name == StringDecoder.DecodedString287() ? StringDecoder.DecodedString303() : jsonShape.Properties.Name;
            jsonShape.Label = null;

            if (jsonShape.ReferenceProperties == null)
            {
                jsonShape.ReferenceProperties = new JObject();
            }

            if (jsonShape.Name != null)
            {
                // Named shapes get their ID through _resourceIdMap, so all shapes with the same
                // Name share one ID; unnamed shapes get a fresh prefixed GUID.
                jsonShape.ID = GetMappedId(jsonShape.Name.Value);
            }
            else
            {
                jsonShape.ID = StringDecoder.DecodedString184() + Guid.NewGuid();
            }

            if (isRoot)
            {
                jsonShape.Layout.Begin.PinX += _x * 92d;
                // Subtracting _y * 92 - _pageHeight adds the page height and removes the scaled
                // offset: with PinY 10, _y 2 and _pageHeight 1012, the result is 10 - (184 - 1012)
                // = 838.
                jsonShape.Layout.Begin.PinY -= _y * 92d - _pageHeight;

                jsonShape.Layout.End.PinX += _x * 92d;
                jsonShape.Layout.End.PinY -= _y * 92d - _pageHeight;
            }

            if (jsonShape.Container != null)
            {
                // Nested containers are processed without isRoot, so they keep their coordinates,
                // and this runs before Children are appended below.
                foreach (var container in jsonShape.Container)
                {
                    AddShapeProps(container);
                }
            }

            if (jsonShape.Children != null)
            {
                if (jsonShape.Container == null)
                {
                    jsonShape.Container = new JArray();
                }

                foreach (var child in jsonShape.Children)
                {
                    jsonShape.Container.Add(GetProperLinkJson(child));
                }
            }

            if (jsonShape.Style == null)
            {
                jsonShape.Style = DynamicJsonDiagram.GetNewShape().Style;
            }
        }
        #endregion
    }
}
