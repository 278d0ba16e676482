/*
 * Extension methods that read and write Visio ShapeSheet cells by name and keep a shape's JSON
 * model in a cell. Manual and row cell names are resolved directly, and all other names go through
 * a cached section, row and cell address. Row helpers strip a prefix from the name, optionally
 * replace an existing row and return its index for the caller to fill. JSON is decoded from the
 * definition cell on read and encoded back on write, with fresh templates used when that cell is
 * missing or empty.
 */
using System;
using System.Linq;
using App.Text;
using EvsaNor.Managers;
using EvsaNor.Models;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Utils
{
	[ComVisible(true)]
	public static class VisioExtensionMethods
	{
		public static Cell Ext_GetCell(this Shape shape, string cellName)
		{
			Cell cell;

			try
			{
				// Manual and row cells are looked up by name; the prop_Id cell is first passed to
				// CheckPropId.
				if (VisioCellUtil.IsManualCell(cellName) || VisioCellUtil.IsRowCell(cellName))
				{
					if (cellName == ShapesheetCells.prop_Id)
					{
						VisioCellUtil.CheckPropId(shape);
					}

					cell = shape.Cells[cellName];
				}
				else
				{
					// Other names must be present in the address cache, which supplies section,
					// row and cell indices.
					var address = CacheManager.CellAddressCache[cellName];
					cell = shape.CellsSRC[address.Section, address.Row, address.Cell];
				}
			}
			catch (Exception exception)
			{
				var shapeName = string.Empty;
				var shapeText = string.Empty;

				// Name and text are read in their own try, so a broken shape still yields the
				// wrapped error, with the original exception kept as inner.
				try
				{
					shapeName = shape.NameU;
					shapeText = shape.Text;
				}
				catch
				{
				}

				throw new Exception(Common.ERROR_GET_CELL + cellName + Common.ERROR_GET_CELL_SHAPE +
									shapeName + Common.ERROR_TEXT + shapeText, exception);
			}


			return cell;
		}

		public static string Ext_GetCellFormulaU(this Shape shape, string cellName)
		{
			var cell = Ext_GetCell(shape, cellName);
			// Strips spaces, single and double quotes from both ends, so a string formula written
			// as "Task" comes back as Task.
			return cell.FormulaU.Trim(new[] { ' ', '\'', '"' });
		}

		public static dynamic Ext_deserializeProperties(this Shape shape)
		{
			if (!Ext_IfCellExist(shape, Common.JSON_Definition_ELEMENT))
			{
				return null;
			}


			var json = Ext_GetCell(shape, Common.JSON_Definition_ELEMENT).FormulaU;
			// An empty or null-marker formula counts as no stored JSON; anything else must decode
			// to a valid JSON object, or JObject.Parse throws.
			if (string.IsNullOrEmpty(json) || json == Common.NULLSTRING)
			{
				return null;
			}

			json = BpmnJsonHelper.DecodeJsonObjectToLoad(json);
			return JObject.Parse(json);

		}

		public static bool Ext_IfCellExist(this Shape shape, string cellName)
		{

			if (VisioCellUtil.IsManualCell(cellName))
			{
				// -1 is the COM true value returned for an existing cell.
				return shape.CellExistsU[cellName, 0] == -1;
			}

			var address = CacheManager.CellAddressCache[cellName];
			return shape.CellsSRCExists[address.Section, address.Row, address.Cell, 0] == -1;
		}

		public static dynamic Ext_GetJsonShape(this Shape visioShape)
		{
			dynamic jsonShape = Ext_deserializeProperties(visioShape);

			// Without stored JSON a template is chosen in order: page sheet, then flow master,
			// then event type, then a plain shape; for example, event type Start gives startEvent.
			if (jsonShape == null)
			{
				if (visioShape.Master == null && visioShape.ContainingPage.PageSheet == visioShape)
				{
					jsonShape = DynamicJsonDiagram.GetNewPage();
				}
				else if (BpmnJsonHelper.VisioFlowElements.Contains(visioShape.Ext_GetMasterName()))
				{
					jsonShape = DynamicJsonDiagram.GetNewFlow();
				}
				else
				{
					var jsonEventType = VisioMacroUtil.GetEventType(visioShape);
					if (!string.IsNullOrWhiteSpace(jsonEventType))
					{
						jsonShape = DynamicJsonDiagram.GetNewTypedShape(jsonEventType.ToLower() + "Event");
					}
					else
					{
						jsonShape = DynamicJsonDiagram.GetNewShape();
					}
				}

			}
			else
			{
				// With stored JSON, the parsed object is replaced by the result of
				// SyncShapeFromVisio; the parse still serves as the existence check.
				jsonShape = DynamicJsonDiagram.SyncShapeFromVisio(visioShape);
			}

			return jsonShape;
		}

		public static void Ext_UpdateJsonShape(this Shape visioShape, JObject jsonShape)
		{
			var jsonString = BpmnJsonHelper.EncodeJsonObjectToSave(jsonShape);
			var cell = Ext_GetCell(visioShape, Common.JSON_Definition_ELEMENT);
			// FormulaForceU writes even when the cell is guarded; the encoding pairs with the
			// decode in Ext_deserializeProperties.
			cell.FormulaForceU = jsonString;
		}

		public static string Ext_GetCellValue(this Shape shape, string cellName)
		{
			var cell = Ext_GetCell(shape, cellName);
			var value = cell.get_ResultStr(0);

			// Null-marker and N/A results read as empty; a blank prop_Id is then regenerated by
			// RemoveSuffix.
			if (value == Common.NULLSTRING || value == ColumnNames.N_A)
			{
				value = Common.EMPTY;
			}


			value = RemoveSuffix(shape, cellName, value);

			return value.Trim('\"').Trim('\'');
		}

		public static string Ext_GetMasterName(this IVShape shape)
		{
			// Shapes whose parent is not the page, such as members of a group, get null here.
			if (shape.Parent != shape.ContainingPage)
				return null;
			if (shape.Master == null)
			{
				return VisioMacroUtil.GetMasterNameFromName(shape.NameU);
			}
			return shape.Master.Ext_GetName();
		}

		public static void Ext_DeleteRow(this Shape shape, short sectionId, string cellName)
		{
			var section = string.Empty;

			// Only the user and property sections are supported; any other id throws.
			switch (sectionId)
			{
				case 240:
					section = Common.USER_PREFIX;
					break;
				case 243:
					section = Common.PROPERTY_PREFIX;
					break;
				default:
					throw new Exception("Section not supported");
			}
			// The prefix is stripped first so callers may pass the name with or without it.
			cellName = RemoveSubString(cellName, section);

			if (Ext_IfCellExist(shape, section + cellName))
			{
				shape.DeleteRow(sectionId, Ext_GetCell(shape, section + cellName).Row);
			}
		}

		public static short Ext_AddPropRow(this Shape shape, string cellName, bool replace = true)
		{
			var row = AddNamedRow(shape, cellName, ShapeSheetSectionNamesSRC.PROP, ShapeSheetSectionNamesSRC.PROP_ID,
				replace);
			// Each added property row is hidden through the invisible formula.
			shape.CellsSRC[Shapesheet.Section.PROP, row, (short)Shapesheet.Prop.INVISIBLE].FormulaU = StringTable.GetPropRowInvisibleFormula();
			return row;
		}

		public static short Ext_AddUserRow(this Shape shape, string cellName, string propValue, bool replace = true)
		{
			var row = AddNamedRow(shape, cellName, ShapeSheetSectionNamesSRC.USER, ShapeSheetSectionNamesSRC.USER_ID,
				replace);


			// propValue is written as a raw formula, so text must already be quoted by the caller.
			shape.CellsSRC[Shapesheet.Section.USER, row, (short)Shapesheet.USER.VALUE].FormulaU = propValue;
			return row;
		}

		public static short Ext_AddActionRow(this Shape shape, string cellName, string action, string menu, string sortKey,
			string invisible, bool replace = true)
		{

			// Optional cells passed as null are left unset by the full overload.
			return Ext_AddActionRow(shape, cellName, action, menu, sortKey, invisible, null, null, null, null, replace);
		}

		public static short Ext_AddActionRow(this Shape shape, string cellName, string action, string menu, string sortKey,
			string invisible, string checkedd, string beginGroup, string flyoutChild, string readOnly, bool replace = true)
		{
			var row = AddNamedRow(shape, cellName, ShapeSheetSectionNamesSRC.ACTION,
				ShapeSheetSectionNamesSRC.ACTION_ID, replace);

			shape.CellsSRC[Shapesheet.Section.ACTIONS, row, (short)Shapesheet.Actions.ACTION].FormulaU = action;
			// Menu and sort key are wrapped in quotes to become string literals; action, invisible
			// and the optional cells are written verbatim as formulas.
			shape.CellsSRC[Shapesheet.Section.ACTIONS, row, (short)Shapesheet.Actions.MENU].FormulaU = "\"" + menu + "\"";
			shape.CellsSRC[Shapesheet.Section.ACTIONS, row, (short)Shapesheet.Actions.SORT_KEY].FormulaU = "\"" + sortKey + "\"";
			shape.CellsSRC[Shapesheet.Section.ACTIONS, row, (short)Shapesheet.Actions.INVISIBLE].FormulaU = invisible;
			if (checkedd != null)
			{
				shape.CellsSRC[Shapesheet.Section.ACTIONS, row, (short)Shapesheet.Actions.CHECKED].FormulaU = checkedd;
			}
			if (beginGroup != null)
			{
				shape.CellsSRC[Shapesheet.Section.ACTIONS, row, (short)Shapesheet.Actions.BEGIN_GROUP].FormulaU = beginGroup;
			}
			if (flyoutChild != null)
			{
				shape.CellsSRC[Shapesheet.Section.ACTIONS, row, (short)Shapesheet.Actions.FLYOUT_CHILD].FormulaU = flyoutChild;
			}
			if (readOnly != null)
			{
				shape.CellsSRC[Shapesheet.Section.ACTIONS, row, (short)Shapesheet.Actions.READONLY].FormulaU = readOnly;
			}
			return row;
		}

		public static dynamic Ext_getJsonShape(this Page visioPage)
		{
			dynamic jsonShape = Ext_deserializeProperties(visioPage.PageSheet);

			if (jsonShape == null)
			{
				jsonShape = DynamicJsonDiagram.GetNewPage();
			}
			return jsonShape;
		}

		public static dynamic Ext_getJsonShape(this Document visioDocument)
		{
			dynamic jsonShape = Ext_deserializeProperties(visioDocument.DocumentSheet);

			if (jsonShape == null)
			{
				jsonShape = DynamicJsonDiagram.GetNewJsonDiagram();
			}
			return jsonShape;
		}

		public static string Ext_GetName(this Master master)
		{
			var modelObjectName = master.Name;
			return VisioMacroUtil.GetMasterNameFromName(modelObjectName);
		}

		private static string RemoveSubString(string source, string s)
		{
			// Removes the first occurrence anywhere in the string; for example, source abcX with s
			// abc gives X, and a source without s comes back unchanged.
			var p = source.IndexOf(s);
			source = p < 0 ? source : source.Remove(p, s.Length);
			return source;
		}

		private static short AddNamedRow(Shape shape, string cellName, string cellPrefix, short sectionId, bool replace)
		{
			cellPrefix = cellPrefix + Common.ROW_SUFFIX;
			short row = 0;
			try
			{
				cellName = RemoveSubString(cellName, cellPrefix);
				// With replace, an existing row is deleted and recreated, losing its other cells;
				// without it, the existing row's index is returned.
				if (Ext_IfCellExist(shape, cellPrefix + cellName))
				{
					if (replace)
					{
						shape.DeleteRow(sectionId, Ext_GetCell(shape, cellPrefix + cellName).Row);
					}
				}
				if (!Ext_IfCellExist(shape, cellPrefix + cellName))
				{
					row = shape.AddNamedRow(sectionId, cellName, (short)VisRowTags.visTagDefault);
				}
				else
				{
					row = Ext_GetCell(shape, cellPrefix + cellName).Row;
				}
			}
			catch (Exception ex)
			{
				// Any failure is rethrown with all inputs in the message for diagnosis.
				throw new Exception("Exception while adding named row. Cell Name:" + cellName + ", Cell Prefix" + cellPrefix + ", Section Id:" + sectionId + ", Replace:" + replace, ex);
			}

			return row;
		}

		private static string RemoveSuffix(Shape shape, string cellName, string value)
		{
			// Only prop_Id is touched; a blank or null-marker id gets a new GUID-based formula
			// written back, so reading an empty id also assigns one.
			if (cellName.Equals(ShapesheetCells.prop_Id, StringComparison.OrdinalIgnoreCase))
			{

				if (string.IsNullOrWhiteSpace(value) || value == Common.NULLSTRING)
				{
					value = StringTable.GetPropIdPrefix() + Guid.NewGuid() + "\"";
					Ext_GetCell(shape, ShapesheetCells.prop_Id).FormulaU = value;
				}
			}

			// Only double quotes are trimmed here; Ext_GetCellValue trims single quotes
			// afterwards.
			return value.Trim('\"');

		}
	}
}
