/*
 * Walks a finished JSON shape tree and adds reverse links. For a shape whose nested value, read
 * through two StringDecoder keys, is one of BpmnFlowElements, it appends an object carrying the
 * shape's value under one key to arrays of its source and target elements, found by resource id in
 * the page. For a shape whose nested value starts with another prefix, it takes a shape name from
 * the cached PinX formula, finds that parent shape, and links the two both ways. It then repeats
 * for each entry of the shape's child array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Text;
using EvsaNor.Managers;
using EvsaNor.Utils;
using log4net;
using Newtonsoft.Json.Linq;
using Enumerable = System.Linq.Enumerable;

namespace EvsaNor.BpmnImportExport.Export
{
    [System.Reflection.Obfuscation(Exclude = true)]
    partial class BpmnJsonExportPage
    {
        private void CompleteIncomingOutgoing(dynamic page, dynamic shape)
        {
            if (shape[StringDecoder.DecodedString210()] != null
                && BpmnJsonHelper.BpmnFlowElements.Contains((string)shape[StringDecoder.DecodedString210()][StringDecoder.DecodedString209()]))
            {
                // The source and target ids are nested values of two objects of the flow shape; if
                // a lookup finds no element on the page, that link is skipped.
                var source = BpmnJsonHelper.GetShapeByResourceId(page, (string)shape[StringDecoder.DecodedString239()][StringDecoder.DecodedString215()]);
                if (source != null)
                {
                    var obj = new JObject();            // outgoing of the source element
                    obj[StringDecoder.DecodedString215()] = shape[StringDecoder.DecodedString215()];
                    ((JArray)source[StringDecoder.DecodedString225()]).Add(obj);
                }

                var target = BpmnJsonHelper.GetShapeByResourceId(page, (string)shape[StringDecoder.DecodedString240()][StringDecoder.DecodedString215()]);
                if (target != null)
                {
                    var obj2 = new JObject();            // incoming of the target element
                    obj2[StringDecoder.DecodedString215()] = shape[StringDecoder.DecodedString215()];
                    ((JArray)target[StringDecoder.DecodedString224()]).Add(obj2);
                }
            }
            else if (shape[StringDecoder.DecodedString210()] != null
                && ((string)shape[StringDecoder.DecodedString210()][StringDecoder.DecodedString209()][StringDecoder.DecodedString226()]).StartsWith(StringDecoder.DecodedString241()))
            {
                // Takes the first cache entry whose value is this shape; First throws
                // InvalidOperationException if there is none.
                var bpmnFlow = CacheManager.Instance.Shapes.First(x => x.Value == shape).Value;

                // Both pin formulas must contain the same one of the two markers; a mixed pair is
                // not linked.
                if ((bpmnFlow.PropPinXFormulaU.Contains(StringDecoder.DecodedString76()) && bpmnFlow.PropPinYFormulaU.Contains(StringDecoder.DecodedString76()))
                    || (bpmnFlow.PropPinXFormulaU.Contains(StringDecoder.DecodedString115()) && bpmnFlow.PropPinYFormulaU.Contains(StringDecoder.DecodedString115())))
                {
                    var pinx = bpmnFlow.PropPinXFormulaU.Replace(StringDecoder.DecodedString242(), StringDecoder.DecodedString110());
                    pinx = pinx.Trim('\'');
                    pinx = pinx.Trim('"');
                    // The part of the formula before the first separator, with its surrounding
                    // quotes trimmed, is used as the parent shape's NameU.
                    var endshapeparentname = pinx.Substring(0, pinx.IndexOf(StringDecoder.DecodedString243(), StringComparison.Ordinal));
                    endshapeparentname = endshapeparentname.Trim('\'');
                    endshapeparentname = endshapeparentname.Trim('"');
                    if (endshapeparentname.StartsWith(StringDecoder.DecodedString76()) || endshapeparentname.StartsWith(StringDecoder.DecodedString115()))
                    {
                        var parshape = GetShapeByNameU(bpmnFlow.PageName, endshapeparentname);
                        // These early returns leave the method, so this shape's children are not
                        // visited either.
                        if (parshape == null) return;

                        var endElemCas = BpmnJsonHelper.GetShapeByResourceId(page, parshape.Id);
                        if (endElemCas == null) return;

                        // Links both ways: the parent lists this shape, and this shape lists the
                        // parent.
                        var obj = new JObject();            // outgoing of the parent element
                        obj[StringDecoder.DecodedString215()] = shape[StringDecoder.DecodedString215()];
                        ((JArray)endElemCas[StringDecoder.DecodedString225()]).Add(obj);

                        var obj2 = new JObject();            // incoming gateway parent
                        obj2[StringDecoder.DecodedString215()] = endElemCas[StringDecoder.DecodedString215()];
                        ((JArray)shape[StringDecoder.DecodedString224()]).Add(obj2);
                    }
                }
            }

            if (shape[StringDecoder.DecodedString216()] != null)
            {
                // The child array is copied to a list first, which fixes the set of children to
                // visit before any recursion adds to arrays.
                List<JToken> tokens = ((JArray)shape[StringDecoder.DecodedString216()]).ToList();
                tokens.ForEach(token => ApplyToken(page, shape, token));
            }
        }

        /// <summary>
        /// Completes the links of one child of shape, and so on down its own children.
        /// </summary>
        private void ApplyToken(dynamic page, dynamic shape, JToken token)
        {
            CompleteIncomingOutgoing(page, token);
        }
    }
}
