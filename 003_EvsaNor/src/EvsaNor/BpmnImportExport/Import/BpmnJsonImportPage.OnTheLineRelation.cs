/*
 * Ties a node, chosen by a type prefix, to a related shape. For each referenced item, the related
 * JSON node is found through BpmnJsonHelper, and only the three listed types are handled. On Visio
 * version 14 or later with the first listed type, a cell formula names the related shape's NameID.
 * Otherwise the related shape's connection point nearest to this shape is found, and this shape's
 * position cells are tied to it by formula. Both paths need the related node to have been added
 * earlier in the import.
 */
using System;
using System.Linq;
using App.Text;
using EvsaNor.Utils;
using log4net;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Reflection;

namespace EvsaNor.BpmnImportExport.Import
{
    internal partial class BpmnJsonImportPage
    {
        #region Other Methods

        private void SetOnTheLineRelation(Shape newShape, dynamic bpmnShape)
        {
            #region Local Variables
            bool isNewVisioVersion;
            double pinPointResultX;
            double pinPointResultY;
            double shapePinPointPageX;
            double shapePinPointPageY;
            double distanceDiffX;
            double distanceDiffY;
            double tempResult;
            short closestPointCellRowIndex;
            double shapePinPointXDiff;
            double shapePinPointYDiff;
            Cell connectionPointCellX;
            Cell connectionPointCellY;
            dynamic connectedDataItem;
            Shape targetShape;

            #endregion

            #region On The Line Relation Setter
            // Only nodes whose nested type value begins with the decoded prefix are handled; all
            // others are left unchanged.
            if (((string)bpmnShape[StringDecoder.DecodedString210()][StringDecoder.DecodedString209()][StringDecoder.DecodedString226()]).StartsWith(StringDecoder.DecodedString241()))
            {
                // InvokeMethodByName calls the named parameterless method on the value. The loop
                // runs only when that call returns typeof(JArray).
                if (bpmnShape[StringDecoder.DecodedString224()] != null && InvokeMethodByName(bpmnShape[StringDecoder.DecodedString224()], StringDecoder.DecodedString289()) == typeof(JArray))
                {
                    foreach (var dataItem in bpmnShape[StringDecoder.DecodedString224()])
                    {
                        // The lookup method is found on BpmnJsonHelper by name, public or not, and
                        // receives the page and the item's nested id.
                        connectedDataItem = typeof(BpmnJsonHelper).InvokeMember(StringDecoder.DecodedString238(), BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, null, new object[] { JsonPage, dataItem[StringDecoder.DecodedString215()][StringDecoder.DecodedString226()] });
                        if (connectedDataItem != null && connectedDataItem[StringDecoder.DecodedString210()] != null && new string[] { StringDecoder.DecodedString504(), StringDecoder.DecodedString269(), StringDecoder.DecodedString429() }.Contains((string)connectedDataItem[StringDecoder.DecodedString210()][StringDecoder.DecodedString209()]))
                        {
                            // The version is parsed with the invariant culture, so "16.0" gives 16
                            // in any locale.
                            isNewVisioVersion = double.Parse(VisioPage.Application.Version, System.Globalization.CultureInfo.InvariantCulture) >= 14;
                            if (isNewVisioVersion && connectedDataItem[StringDecoder.DecodedString210()][StringDecoder.DecodedString209()] == StringDecoder.DecodedString504())
                            {
                                // The related node must already be in _bpmnToVisioId, or the
                                // indexer throws.
                                newShape.Ext_GetCell(StringDecoder.DecodedString170()).FormulaU =
                                    StringDecoder.DecodedString706() + _bpmnToVisioId[connectedDataItem[StringDecoder.DecodedString215()][StringDecoder.DecodedString226()]] + StringDecoder.DecodedString707();
                            }
                            else
                            {
                                // The related node must already be in _bpmnToVisioShape as well.
                                targetShape = (Shape)_bpmnToVisioShape[connectedDataItem];
                                // The difference between two of the target's cells, in page units,
                                // is added to each of its connection points before they are
                                // compared.
                                shapePinPointXDiff = targetShape.Ext_GetCell(StringDecoder.DecodedString174())[(short)VisUnitCodes.visPageUnits] - targetShape.Ext_GetCell(StringDecoder.DecodedString182())[(short)VisUnitCodes.visPageUnits];
                                shapePinPointYDiff = targetShape.Ext_GetCell(StringDecoder.DecodedString175())[(short)VisUnitCodes.visPageUnits] - targetShape.Ext_GetCell(StringDecoder.DecodedString183())[(short)VisUnitCodes.visPageUnits];
                                shapePinPointPageX = newShape.Ext_GetCell(StringDecoder.DecodedString174())[(short)VisUnitCodes.visPageUnits];
                                shapePinPointPageY = newShape.Ext_GetCell(StringDecoder.DecodedString175())[(short)VisUnitCodes.visPageUnits];
                                // Each row is one connection point of the target, with x in column
                                // 0 and y in column 1.
                                double[,] targetShapeConnectionPointCellPageXY = VisioCellUtil.GetConnectionPointsXy(targetShape);
                                Nullable<double> closestPointDistance = null;
                                // With no connection points the loop does not run, and row 0 is
                                // used.
                                closestPointCellRowIndex = 0;
                                short i;
                                // Squared distances are compared, so no square root is needed.
                                // Strict less-than keeps the earliest row on ties, so squared
                                // distances 4, 1, 1 pick row 1.
                                for (i = 0; i < targetShapeConnectionPointCellPageXY.GetLength(0); i++)
                                {
                                    pinPointResultX = targetShapeConnectionPointCellPageXY[i, 0] + shapePinPointXDiff;
                                    pinPointResultY = targetShapeConnectionPointCellPageXY[i, 1] + shapePinPointYDiff;
                                    distanceDiffX = pinPointResultX - shapePinPointPageX;
                                    distanceDiffY = pinPointResultY - shapePinPointPageY;
                                    tempResult = distanceDiffX * distanceDiffX + distanceDiffY * distanceDiffY;
                                    if (!closestPointDistance.HasValue || (tempResult < (double)closestPointDistance))
                                    {
                                        closestPointDistance = tempResult;
                                        closestPointCellRowIndex = i;
                                    }
                                }
                                // The chosen row's X and Y cells supply the cell names that are
                                // spliced into the formulas.
                                connectionPointCellX = targetShape.get_CellsSRC((short)VisSectionIndices.visSectionConnectionPts, closestPointCellRowIndex, (short)VisCellIndices.visCnnctX);
                                connectionPointCellY = targetShape.get_CellsSRC((short)VisSectionIndices.visSectionConnectionPts, closestPointCellRowIndex, (short)VisCellIndices.visCnnctY);
                                // This branch names the target by NameU, while the other branch
                                // uses the NameID recorded when the shape was dropped.
                                newShape.Ext_GetCell(StringDecoder.DecodedString174()).FormulaU =
                                    StringDecoder.DecodedString708() + targetShape.NameU + StringDecoder.DecodedString709() + connectionPointCellX.Name + StringDecoder.DecodedString710() + targetShape.NameU + StringDecoder.DecodedString709() + connectionPointCellX.Name + StringDecoder.DecodedString711() + targetShape.NameU + StringDecoder.DecodedString712();
                                newShape.Ext_GetCell(StringDecoder.DecodedString175()).FormulaU =
                                    StringDecoder.DecodedString713() + targetShape.NameU + StringDecoder.DecodedString709() + connectionPointCellY.Name + StringDecoder.DecodedString710() + targetShape.NameU + StringDecoder.DecodedString709() + connectionPointCellY.Name + StringDecoder.DecodedString711() + targetShape.NameU + StringDecoder.DecodedString712();
                            }
                        }
                    }
                }
            }

            #endregion

        }

        /// <summary>
        /// Calls a public instance method with no arguments through reflection, and throws if the
        /// target has no such method.
        /// </summary>
        private static dynamic InvokeMethodByName(object target, string methodName)
        {
            return target.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, target, null);
        }

        #endregion


    }
}
