/*
 * Turns the JSON received for a drop into a diagram body for the active page and imports it. The
 * body starts from the page sheet's JSON and gains the page size, a zero cell size and a DIAGRAM
 * stencil. Its SHAPES are either the received list, for a VisioNodes payload, or one item built
 * from the received node. A MATCH_RULES node also reads, and may extend, the document's rule list
 * so that the dropped shape carries a matching identifier. Each top-level shape then goes through
 * AddShapeProps as a root, the received children are appended, and JsonPageImporter draws the
 * result.
 */
using System;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZenvoNia.Forms;
using EvsaNor.Models;
using EvsaNor.Utils;
using BpmnImport;

namespace EvsaNor.Accelerators
{
    /// <summary>
    /// Class that represents the DropAccelerator
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    internal partial class DropAccelerator
    {
        /// <summary>
        /// This actions occurs when the shape(s) are dropped on the canvas
        /// </summary>
        public dynamic Drop()
        {
            dynamic diagramBody = null;

            try
            {
                //Setting the page size Values
                _pageWidth = _application.ActivePage.PageSheet.Ext_GetCell("PageWidth")[VisUnitCodes.visInches] * 92;
                _pageHeight = _application.ActivePage.PageSheet.Ext_GetCell("PageHeight")[VisUnitCodes.visInches] * 92;

                // If anything up to here throws, the method returns null; later failures return
                // the partly built body.
                diagramBody = _application.ActivePage.PageSheet.Ext_GetJsonShape();

                diagramBody.VISIO = new JObject();
                diagramBody.SHAPE = new JObject();
                diagramBody.VISIO.PAGE = new JObject();
                diagramBody.VISIO.PAGE.WIDTH = _pageWidth;
                diagramBody.VISIO.PAGE.HEIGHT = _pageHeight;

                diagramBody.VISIO.CELLS = new JObject();
                diagramBody.VISIO.CELLS.WIDTH = 0;
                diagramBody.VISIO.CELLS.HEIGHT = 0;

                diagramBody.STENCIL = new JObject();
                diagramBody.STENCIL.TYPE = "DIAGRAM";

                if (_receivedJson.TITLE.ToString() == "VisioNodes")
                {
                    diagramBody.SHAPES = _receivedJson.SHAPES;
                }
                else
                {
                    diagramBody.SHAPES = new JArray();

                    // The node is used unless it is missing or titled CONTAINER, in which case the
                    // whole received JSON is the item.
                    dynamic newItem = (_receivedJson.NODE != null && _receivedJson.NODE.TITLE != "CONTAINER") ? _receivedJson.NODE : _receivedJson;

                    if (newItem.SHAPE == null)
                    {
                        // An item without SHAPE gets the default shape's SHAPE, so the MASTERNAME
                        // and MATCH_IDENTIFIER assignments below have an object to write to.
                        newItem.SHAPE = DynamicJsonDiagram.GetNewShape().SHAPE;
                    }
                    newItem.SHAPE.MASTERNAME = _title;
                    newItem.VISIO = _receivedJson.VISIO;

                    if (_receivedJson.NODE != null && _receivedJson.NODE.TITLE == "MATCH_RULES")
                    {
                        bool isMerging = false;
                        dynamic receivedShape = _application.ActiveDocument.Ext_getJsonShape();

                        // Rules are scanned only when the document holds them as an array; when
                        // several rules match the widget's MASTERNAME, the last one's identifier
                        // wins.
                        if (receivedShape.SHAPE.MATCH_RULES != null && receivedShape.SHAPE.MATCH_RULES.GetType() == typeof(JArray))
                        {
                            foreach (dynamic rule in receivedShape.SHAPE.MATCH_RULES)
                            {
                                dynamic widget = (_receivedJson.NODE.SHAPE.WIDGET.GetType() == typeof(JArray)) ? _receivedJson.NODE.SHAPE.WIDGET[0] : _receivedJson.NODE.SHAPE.WIDGET;

                                if (rule.MASTERNAME == widget.MASTERNAME)
                                {
                                    isMerging = true;
                                    newItem.SHAPE.MATCH_IDENTIFIER = GetMatchValue(rule.TYPE.IDENTIFIER);

                                    // Only a GROUP that is an object with IDENTIFIER ROLE, in any
                                    // letter case, marks the shape as a role; rules added below
                                    // carry the plain string DEFAULT and never pass this test.
                                    if (rule.GROUP is JObject && string.Equals((string)rule.GROUP.IDENTIFIER, "ROLE", StringComparison.OrdinalIgnoreCase))
                                    {
                                        newItem.SHAPE.GROUP = "ROLE";
                                    }
                                }
                            }
                        }

                        // With no matching rule, a new rule is appended to the document's list,
                        // which is created when absent, and written back to the document sheet.
                        if (!isMerging)
                        {
                            dynamic newRule = new JObject();
                            newRule.KIND = "MATCH_RULES";
                            dynamic newWidget = (_receivedJson.NODE.SHAPE.WIDGET.GetType() == typeof(JArray)) ? _receivedJson.NODE.SHAPE.WIDGET[0] : _receivedJson.NODE.SHAPE.WIDGET;
                            newRule.TYPE = GetMatchValue(newWidget.TYPE.IDENTIFIER);
                            newRule.MASTERNAME = _receivedJson.NODE.SHAPE.MASTERNAME;
                            newRule.GROUP = "DEFAULT";

                            if (receivedShape.SHAPE.MATCH_RULES == null)
                            {
                                receivedShape.SHAPE.MATCH_RULES = new JArray();
                            }
                            receivedShape.SHAPE.MATCH_RULES.Add(newRule);
                            _application.ActiveDocument.DocumentSheet.Ext_UpdateJsonShape((JObject)receivedShape);

                            // newRule.TYPE already wraps the identifier, so unwrapping and
                            // wrapping it again gives the same IDENTIFIER object that the merge
                            // path reads from rule.TYPE.
                            newItem.SHAPE.MATCH_IDENTIFIER = GetMatchValue(newRule.TYPE.IDENTIFIER);
                        }
                    }

                    diagramBody.SHAPES.Add(newItem);
                }

                // Root offsets are applied before the children are appended, so the entries added
                // below are not moved by this loop.
                foreach (dynamic shape in diagramBody.SHAPES)
                {
                    AddShapeProps(shape, true);
                }

                if (_receivedJson.CHILDREN != null)
                {
                    foreach (dynamic child in _receivedJson.CHILDREN)
                    {
                        diagramBody.SHAPES.Add(GetProperLinkJson(child));
                    }
                }

                new JsonPageImporter().Import(diagramBody);
            }
            catch(Exception ex)
            {
                GARLATORMessageBox.Show(ex, false);
            }

            return diagramBody;
        }
    }
}
