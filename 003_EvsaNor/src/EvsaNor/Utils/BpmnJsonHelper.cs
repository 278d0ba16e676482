/*
 * Converts between a BPMN-style JSON document and Visio measurements. It unwraps or wraps a stored
 * JSON property string, counts nested shapes, turns pixel bounds into inch sizes and centre
 * positions, and finds a shape by resourceId. Bounds arrive as upperLeft and lowerRight corners,
 * and each pixel value is divided by ScaleToInch. The shape counter and the resourceId search both
 * recurse through childShapes, so every nested level is visited.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using EvsaNor.Models;
using App.Text;

namespace EvsaNor.Utils
{
    public static class BpmnJsonHelper
    {
        public static readonly string[] BpmnFlowElements = new[]
        {
            "sequenceFlow", "messageFlow", "association", "dataAssociation", "conversationLink"
        };

        /// <summary>
        /// Indices 0 to 3 name the same kinds as BpmnFlowElements, but from index 4 on the two
        /// arrays differ because of the extra Dynamic connector entry.
        /// </summary>
        public static readonly string[] VisioFlowElements = new[]
        {
            "Sequence Flow", "Message Flow", "Association", "Data Association", "Dynamic connector","Conversation Link"
        };

        /// <summary>
        /// Pixels per inch for every conversion here; for example, 184 pixels give 2 inches.
        /// </summary>
        public const double ScaleToInch = 92.0;

        public static string DecodeJsonObjectToLoad(string propertyStr)
        {
            // Quotes are stripped first because EncodeJsonObjectToSave wraps its output in double
            // quotes; Trim removes any run of either quote character from both ends, not just one
            // pair.
            propertyStr = propertyStr.Trim('\'', '\"');
            propertyStr = VisioMacroUtil.DecodeFrom64(propertyStr);

            return propertyStr;
        }

        public static string EncodeJsonObjectToSave(JObject json)
        {
            // Serializing and reparsing builds a separate JObject, so emptying arrays below leaves
            // the caller's json unchanged.
            string JsonString = JsonConvert.SerializeObject(json);
            JObject WorkJson = JObject.Parse(JsonString);

            // Each listed child collection that exists is replaced by an empty array, so only the
            // other properties keep their content; absent keys are not added.
            if (WorkJson["childShapes"] != null)
                WorkJson["childShapes"] = new JArray();
            if (WorkJson["Pages"] != null)
                WorkJson["Pages"] = new JArray();
            if (WorkJson[StringDecoder.DecodedString219()] != null)
                WorkJson[StringDecoder.DecodedString219()] = new JArray();

            var encodedJson = "\"" + VisioMacroUtil.EncodeTo64(JsonConvert.SerializeObject(WorkJson)) + "\"";

            return encodedJson;
        }

        [Obfuscation(Exclude = true)]
        public static int DocumentShapesCount(dynamic jsonObject)
        {
            int cnt = 0;
            // Only the entries of this collection are counted, not the document object itself.
            foreach (var page in jsonObject[StringDecoder.DecodedString219()])
                cnt += PagesShapesCount(page);
            return cnt;
        }

        [Obfuscation(Exclude = true)]
        public static int PagesShapesCount(dynamic topShape)
        {
            int cnt = 0;

            // if topShape is null or doesn't contain childShapes - ignore it
            if (topShape == null || topShape.childShapes == null)
                return cnt;

            // Each child counts once plus all its descendants; a page with two children, one
            // holding three more, gives 5.
            foreach (var topShapeItem in topShape.childShapes)
            {
                cnt += 1;
                cnt += PagesShapesCount(topShapeItem);
            }
            return cnt;
        }

        [Obfuscation(Exclude = true)]
        public static VisioShapePosition GetPositions(dynamic bpmnShape)
        {
            // Only lowerRight is checked here; height is upperLeft.y minus lowerRight.y, so y is
            // taken to grow upward.
            if (bpmnShape.bounds.lowerRight.x == null || bpmnShape.bounds.lowerRight.y == null)
            {
                throw new PageDoesNotHaveBoundsException();
            }

            VisioShapePosition visioShapePosition = new VisioShapePosition();

            double shapeVisioWidthInPixels = 
                (double)bpmnShape.bounds.lowerRight.x - (double)bpmnShape.bounds.upperLeft.x;
            double shapeVisioHeightInPixels = 
                (double)bpmnShape.bounds.upperLeft.y - (double)bpmnShape.bounds.lowerRight.y;
            visioShapePosition.Width = 
                (double)shapeVisioWidthInPixels / ScaleToInch;
            visioShapePosition.Height = 
                (double)shapeVisioHeightInPixels / ScaleToInch;
            // X and Y give the centre: upperLeft (92, 276) and lowerRight (276, 92) give width 2,
            // height 2, X = (92 + 92) / 92 = 2 and Y = (276 - 92) / 92 = 2.
            visioShapePosition.X = 
                ((double)bpmnShape.bounds.upperLeft.x + shapeVisioWidthInPixels / 2) / ScaleToInch;
            visioShapePosition.Y = 
                ((double)bpmnShape.bounds.upperLeft.y - shapeVisioHeightInPixels / 2) / ScaleToInch;

            return visioShapePosition;
        }

        /// <summary>
        /// The size of a page in inches: its bounds run from one corner to the other.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public static VisioShapePosition BpmnPageCalculations(dynamic bpmnPage)
        {
            if (bpmnPage.bounds == null || bpmnPage.bounds.lowerRight.x == null || bpmnPage.bounds.lowerRight.y == null)
            {
                throw new PageDoesNotHaveBoundsException();
            }

            VisioShapePosition pageSize = new VisioShapePosition();
            // Math.Abs keeps the page size positive whichever way the y axis runs, unlike
            // GetPositions.
            pageSize.Width = Math.Abs((double)bpmnPage.bounds.lowerRight.x - (double)bpmnPage.bounds.upperLeft.x) / ScaleToInch;
            pageSize.Height = Math.Abs((double)bpmnPage.bounds.lowerRight.y - (double)bpmnPage.bounds.upperLeft.y) / ScaleToInch;

            return pageSize;
        }

        // search given childShapes of given parent and select first one with given resourceId
        [Obfuscation(Exclude = true)]
        public static dynamic GetShapeByResourceId(dynamic parent, string resourceId)
        {
            // The parent is tested before its children, depth first, and the first match in
            // childShapes order wins; null means nothing in the subtree matched.
            if (parent.resourceId == resourceId)
                return parent;

            if (parent.childShapes != null)
            {
                foreach (dynamic childShape in (JArray)parent.childShapes)
                {
                    dynamic result = GetShapeByResourceId(childShape, resourceId);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }


    }
}
