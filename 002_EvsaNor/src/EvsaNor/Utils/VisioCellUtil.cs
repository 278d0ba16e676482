/*
 * Static helpers for Visio ShapeSheet cells: they classify cell names, resolve a name to a
 * section, row and column address, and pull delimited tokens out of text. They also read
 * connection-point coordinates in one batch call and give a shape a unique id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using EvsaNor.Managers;
using EvsaNor.Models;
using Microsoft.Office.Interop.Visio;
using Guid = System.Guid;

namespace EvsaNor.Utils
{
    [ComVisible(true)]
    public static class VisioCellUtil
    {
        public static bool IsManualCell(string cellName)
        {
            // Names with a PROP, SECT_PROP or SECT_USER prefix are read straight from the shape in
            // GetCellAddress; all others are looked up in CellAddressCache.
            if (cellName.StartsWith(Globals.PROP) || cellName.StartsWith(Globals.SECT_PROP)
                || cellName.StartsWith(Globals.SECT_USER))
                return true;
            return false;
        }

        public static bool IsRowCell(string cellName)
        {
            // A name with exactly three dot-separated parts, such as Prop.Peldabex.ConfigId,
            // counts as a row cell; a one-part or four-part name does not.
            if (cellName.Split('.').Count() == 3)
                return true;
            return false;
        }

        public static CellAddress GetCellAddress(Shape shape, string cellName)
        {
            if (IsManualCell(cellName))
            {
                var cell = shape.Ext_GetCell(cellName);
                return new CellAddress()
                {
                    Section = cell.Section,
                    Row = cell.Row,
                    Cell = cell.Column
                };
            }
            return CacheManager.CellAddressCache[cellName];
        }

        public static List<string> GetStringsBetween(String text, List<String> found = null)
        {
            if (found == null)
                found = new List<string>();

            // Each call takes the first delimited token: with D as the EXCLA value, "aDxDbDyD"
            // yields x and leaves "abDyD", and the recursion then adds y.
            if (text.Contains(Globals.EXCLA))
            {
                var start = text.IndexOf(Globals.EXCLA);
                // The closing search starts two characters past the opening delimiter, and an
                // unmatched opening delimiter ends the scan with what has been found so far.
                var end = text.IndexOf(Globals.EXCLA, start + 2);
                if (end < 0)
                    return found;
                var result = text.Substring(start, end - start);
                result = result.Replace(Globals.EXCLA, "");
                found.Add(result);
                // Replace removes every occurrence of this delimited token, so a repeated token is
                // added only once.
                text = text.Replace(Globals.EXCLA + result + Globals.EXCLA, "");
            }

            if (text.Contains(Globals.EXCLA))
            {
                GetStringsBetween(text, found);
            }
            return found;
        }

        public static double[,] GetConnectionPointsXy(Shape shape)
        {
            var first = IVShapeGetResultsDoubleUnitCode(shape, VisCellIndices.visCellFirst);
            // Both arrays are read from the same connection-point rows in the same order, so row i
            // of the results pairs the two values of point i.
            var second = IVShapeGetResultsDoubleUnitCode(shape, VisCellIndices.visXFormPinY);

            var results = new double[first.Length, 2];
            for (var i = 0; i < first.Length; i++)
            {
                results[i, 0] = (double)first.GetValue(i);
                results[i, 1] = (double)second.GetValue(i);
            }
            return results;
        }

        public static void CheckPropId(Shape shape)
        {
            //Ensure element has a unique id
            if (!shape.Ext_IfCellExist(Globals.PROP_ID))
            {
                shape.Ext_AddPropRow("Prop.Peldabex.ConfigId", true);
            }
            var cell = shape.Cells[Globals.PROP_ID];
            // An empty formula or one equal to Globals.UNKNOWN_PROP_REF gets a fresh quoted GUID;
            // any other existing value is kept.
            if (cell.FormulaU == Globals.UNKNOWN_PROP_REF || string.IsNullOrEmpty(cell.FormulaU))
            {
                cell.FormulaU = Globals.QUOTE + Guid.NewGuid() + Globals.QUOTE;
            }
        }

        private static Array IVShapeGetResultsDoubleUnitCode(IVShape parentShape, VisCellIndices visCellIndex)
        {
            var numberOfPoints = parentShape.RowCount[(short)VisSectionIndices.visSectionConnectionPts];
            // GetResults expects flat triples of section, row and cell: for two points this builds
            // {section, 0, cell, section, 1, cell}, with inches as each unit.
            var cellrefs = new short[numberOfPoints * 3];
            var units = new object[numberOfPoints];
            for (short j = 0; j < numberOfPoints; j++)
            {
                cellrefs[j * 3] = (short)VisSectionIndices.visSectionConnectionPts;
                cellrefs[j * 3 + 1] = j;
                cellrefs[j * 3 + 2] = (short)visCellIndex;
                units[j] = VisUnitCodes.visInches;
            }
            Array cellrefArray = cellrefs;
            Array unitArray = units;
            Array results;
            parentShape.GetResults(ref cellrefArray, 0, ref unitArray, out results);
            var objectResults = new object[results.Length];
            results.CopyTo(objectResults, 0);
            return objectResults;
        }
    }
}
