/*
 * Extension methods that read and write Visio ShapeSheet cells and the JSON model stored on
 * shapes. Cell access goes through Ext_GetCell and Ext_IfCellExist, which look up manual or
 * row-based names by name and resolve every other name through cached section, row and cell
 * addresses. Ext_GetJsonShape and the Page and Document overloads read the encoded JSON from
 * Prop.JsonObject via Ext_deserializeProperties and fall back to fresh default objects, and
 * Ext_UpdateJsonShape writes it back. AddRow underlies the Prop, User and Action row helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvsaNor.API;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;
using System.Dynamic;
using EvsaNor.Models;
using Newtonsoft.Json;
using EvsaNor.Managers;

namespace EvsaNor.Utils
{
    public static class VisioExtensionMethods
    {
        public static Cell Ext_GetCell(this Shape shape, string cellName) {
            Cell result;
            try {
                // Manual and row cells are fetched by name, and Prop.Id is first passed to
                // CheckPropId. Every other name must be present in the address cache and is
                // fetched by section, row and cell index.
                if (VisioCellUtil.IsManualCell(cellName) || VisioCellUtil.IsRowCell(cellName)) {
                    if (cellName == "Prop.Id") {
                        VisioCellUtil.CheckPropId(shape);
                    }
                    result = shape.get_Cells(cellName);
                }
                else {
                    var cellAddress = CacheManager.CellAddressCache[cellName];
                    result = shape.get_CellsSRC((short) cellAddress.Section, (short) cellAddress.Row, (short) cellAddress.Cell);
                }
            }
            catch (Exception ex) {
                string text = "";
                string text2 = "";
                try {
                    text = shape.NameU;
                    text2 = shape.Text;
                }
                catch {
                }
                throw new Exception("Problem on getting the cell: " + cellName + " with name: " + text + "  " + text2, ex);
            }
            return result;
        }

        public static string Ext_GetCellFormulaU(this Shape shape, string cellName) {
            // Strips spaces and both kinds of quote from each end, so a formula of "Task" yields
            // Task.
            return shape.Ext_GetCell(cellName).FormulaU.Trim(new[] { ' ', '\'', '"' });
        }

        public static dynamic Ext_deserializeProperties(this Shape shape) {
            if (!Ext_IfCellExist(shape, "Prop.JsonObject")) {
                return null;
            }
            string text = Ext_GetCell(shape, "Prop.JsonObject").FormulaU;
            // An empty value or the placeholder 0 means no JSON has been stored yet; a malformed
            // string makes JObject.Parse throw.
            if (string.IsNullOrEmpty(text) || text == "0") {
                return null;
            }
            text = BpmnJsonHelper.DecodeJsonObjectToLoad(text);
            return JObject.Parse(text);            
        }

        public static bool Ext_IfCellExist(this Shape shape, string cellName)
        {
            if (VisioCellUtil.IsManualCell(cellName))
            {
                // Visio reports existence as a COM boolean, where -1 means true.
                return shape.get_CellExistsU(cellName, 0) == -1;
            }
            else
            {
                var cellAddress = CacheManager.CellAddressCache[cellName];
                return shape.get_CellsSRCExists(cellAddress.Section, cellAddress.Row, cellAddress.Cell, 0) == -1;
            }
        }
        public static dynamic Ext_GetJsonShape(this Shape visioShape)
        {
            dynamic dyn = visioShape.Ext_deserializeProperties();
            if (dyn == null)
            {
                // With no stored JSON, a default is chosen in this order: the page sheet, then a
                // flow element matched by master name, then an event, then a plain shape.
                if (visioShape.Master == null && visioShape.ContainingPage.PageSheet == visioShape)
                {
                    dyn = DynamicJsonDiagram.GetNewPage();
                }
                else if(BpmnJsonHelper.VisioFlowElements.Contains(visioShape.Ext_GetMasterName())){
                    dyn = DynamicJsonDiagram.GetNewFlow();
                }
                else
                {
                    String eventType = VisioMacroUtil.GetEventType(visioShape);
                    if (!String.IsNullOrWhiteSpace(eventType))
                    {
                        // An event type of Start, for example, gives startEventDefinition.
                        dyn = DynamicJsonDiagram.GetNewEvent(eventType.ToLower() + "EventDefinition");
                    }
                    else
                    {
                        dyn = DynamicJsonDiagram.GetNewShape();
                    }
                }
            }
            else
            {
                // The parsed object is only used for the null check; the result is what
                // ValidateAndUpdateJsonShape builds from the shape itself.
                dyn = DynamicJsonDiagram.ValidateAndUpdateJsonShape(visioShape);
            }
            return dyn;
        }
        public static void Ext_UpdateJsonShape(this Shape visioShape, JObject jsonShape)
        {
            String jsonString = BpmnJsonHelper.EncodeJsonObjectToSave(jsonShape);            
            // FormulaForceU writes even into guarded cells. The cell must already exist, or
            // Ext_GetCell throws.
            visioShape.Ext_GetCell("Prop.JsonObject").FormulaForceU = jsonString;
        }

        public static String Ext_GetCellValue(this Shape shape, string cellName)
        {
            Cell cell = shape.Ext_GetCell(cellName);            
            String result = cell.get_ResultStr(0);
            // Zero results, whether plain 0 or 0.0000, count as empty, so an unset Prop.Id reaches
            // CheckId as blank.
            result = result == "0" || result == "0.0000" ? "" : result;            
            result = CheckId(shape, cellName, result);
            // Outer double quotes are removed first, then outer single quotes.
            return result.Trim(new[] { '"' }).Trim(new[] { '\'' });
        }

        public static String Ext_GetMasterName(this IVShape shape)
        {
            // A null shape returns null, and so does a shape whose parent is not the page, such as
            // one nested in a group.
            if (shape == null || shape.Parent != shape.ContainingPage)
            {
                return null;
            }
            if (shape.Master == null)
            {
                // A shape without a master falls back to parsing its universal name.
                return VisioMacroUtil.GetMasterNameFromName(shape.NameU);
            }
            return shape.Master.Ext_GetName();            
        }
        public static void Ext_DeleteRow(this Shape shape, short sectionId, string cellName)
        {
            String sectionName = "";
            // Only the Actions and Prop sections are supported; any other section id throws.
            switch(sectionId)
            {
                case (short)VisSectionIndices.visSectionAction:
                    sectionName = "Actions.";
                    break;
                case (short)VisSectionIndices.visSectionProp:
                    sectionName = "Prop.";
                    break;
                default:
                    throw new Exception("Section in not defined in extension methods.");
            }
            // The name may be given with or without its section prefix, and a row that doesn't
            // exist is left alone.
            cellName = RemovePrefix(cellName, sectionName);
            if (shape.Ext_IfCellExist(sectionName + cellName))
            {
                shape.DeleteRow(sectionId, shape.Ext_GetCell(sectionName + cellName).Row);
            }
        }        
        
        public static short Ext_AddPropRow(this Shape shape, string cellName, bool replace = true)
        {
            var row = AddRow(shape, cellName, "Prop",(short) VisSectionIndices.visSectionProp, replace);
            // Every property row added here is hidden from the Shape Data window.
            shape.get_CellsSRC((int) VisSectionIndices.visSectionProp, row, (int) VisCellIndices.visCustPropsInvis).FormulaU = "TRUE";
            return row;
        }
        public static short Ext_AddUserRow(this Shape shape, string cellName, string propValue, bool replace = true)
        {
            var row = AddRow(shape, cellName, "User", (short)VisSectionIndices.visSectionUser, replace);
            // propValue is written as a formula, so a reference such as Prop.HasAttachment stays
            // live.
            shape.get_CellsSRC((int) VisSectionIndices.visSectionUser, row, (int) VisCellIndices.visUserValue).FormulaU = propValue;
            return row;
        }

        public static short Ext_AddActionRow(this Shape shape, string cellName, string action, string menu, string sortKey, string invisible, bool replace = true)
        {
            // This short overload leaves the checked, begin-group, flyout and read-only cells
            // untouched.
            return shape.Ext_AddActionRow(cellName, action, menu, sortKey, invisible, null, null, null, null, replace);            
        }

        public static short Ext_AddActionRow(this Shape shape, string cellName, string action, string menu, string sortKey, string invisible, string checkedd,
                                           string beginGroup, string flyoutChild, string readOnly, bool replace = true)
        {                        
            var row = AddRow(shape, cellName, "Actions", (short)VisSectionIndices.visSectionAction, replace);
            shape.get_CellsSRC((int) VisSectionIndices.visSectionAction, row, (int) VisCellIndices.visActionAction).FormulaU = action;
            // Menu and sort key are wrapped in quotes as string literals, while action and
            // invisible are written as raw formulas.
            shape.get_CellsSRC((int) VisSectionIndices.visSectionAction, row, (int) VisCellIndices.visActionMenu).FormulaU = "\"" + menu + "\"";
            shape.get_CellsSRC((int) VisSectionIndices.visSectionAction, row, (int) VisCellIndices.visActionSortKey).FormulaU = "\"" + sortKey + "\"";
            shape.get_CellsSRC((int) VisSectionIndices.visSectionAction, row, (int) VisCellIndices.visActionInvisible).FormulaU = invisible;            
            // A null optional value skips its cell, which keeps whatever that cell already held.
            if (checkedd != null)
                shape.get_CellsSRC((int) VisSectionIndices.visSectionAction, row, (int) VisCellIndices.visActionChecked).FormulaU = checkedd;
            if (beginGroup != null)
                shape.get_CellsSRC((int) VisSectionIndices.visSectionAction, row, (int) VisCellIndices.visActionBeginGroup).FormulaU = beginGroup;
            if (flyoutChild != null)
                shape.get_CellsSRC((int) VisSectionIndices.visSectionAction, row, (int) VisCellIndices.visActionFlyoutChild).FormulaU = flyoutChild;
            if (readOnly != null)
                shape.get_CellsSRC((int) VisSectionIndices.visSectionAction, row, (int) VisCellIndices.visActionReadOnly).FormulaU = readOnly;
            return row;
        }
        public static dynamic Ext_getJsonShape(this Page visioPage)
        {
            // Unlike Ext_GetJsonShape, stored page JSON is returned without validation.
            dynamic jsonPage = visioPage.PageSheet.Ext_deserializeProperties();
            if (jsonPage == null)
            {
                jsonPage = DynamicJsonDiagram.GetNewPage();
            }
            return jsonPage;
        }
        public static dynamic Ext_getJsonShape(this Document visioDocument)
        {
            dynamic jsonPage = visioDocument.DocumentSheet.Ext_deserializeProperties();
            if (jsonPage == null)
            {
                jsonPage = DynamicJsonDiagram.GetNewJsonDiagram();
            }
            return jsonPage;
        }
        public static string Ext_GetName(this Master master)
        {
            // Uses the local name rather than NameU before normalising it.
            var masterName = master.Name;            
            return VisioMacroUtil.GetMasterNameFromName(masterName);
        }
        private static string RemovePrefix(string str, string prefix)
        {
            // Removes the first occurrence anywhere in the string, not only at the start; for
            // example, Prop.Id with the prefix Prop. gives Id.
            int index = str.IndexOf(prefix);
            str = (index < 0) ? str : str.Remove(index, prefix.Length);
            return str;
        }

        private static short AddRow(Shape shape, string cellName, string sectionName, short sectionId, bool replace)
        {
            sectionName += ".";
            short result = 0;
            try
            {
                cellName = RemovePrefix(cellName, sectionName);
                // With replace set, an existing row is deleted and recreated empty; without it,
                // the index of the existing row is returned unchanged.
                if (shape.Ext_IfCellExist(sectionName + cellName))
                {
                    if (replace)
                    {
                        shape.DeleteRow(sectionId, shape.Ext_GetCell(sectionName + cellName).Row);
                    }
                }
                if (!shape.Ext_IfCellExist(sectionName + cellName))
                {
                    result = shape.AddNamedRow((short)sectionId, cellName, 0);
                }
                else
                {
                    result = (short)shape.Ext_GetCell(sectionName + cellName).Row;
                }
            }
            catch (Exception ex)
            {
                // Failures are rethrown with every argument included to help diagnosis.
                throw new Exception("Error on adding new Row. " + "cellName:" + cellName + " sectionName:" + sectionName + " sectionId:" + sectionId + " replace:" + replace, ex);
            }
            return result;
        }

        private static string CheckId(Shape shape, string cellName, string value)
        {
            if (cellName.Equals("Prop.Id", StringComparison.OrdinalIgnoreCase))
            {
                // An unset id gets a new GUID prefixed with an underscore, written quoted into
                // Prop.Id so that later reads return the same value.
                if (string.IsNullOrWhiteSpace(value) || value == "0")
                {
                    value = "\"_" + Guid.NewGuid() + "\"";
                    shape.Ext_GetCell("Prop.Id").FormulaU = value;            
                }
            }
            // The returned value loses its surrounding double quotes, so "_abc" becomes _abc.
            return value.Trim(new[] { '"' });
        }
    }
}
