/*
 * Upgrades general-purpose shapes. It drops an icon sub-shape, taken from the new stencils'
 * expanded sub-process master, into each old shape, then pins and locks its text. It also adds an
 * artifact-type property row and user row to the old shape. GetSubProcessIconShape finds the icon
 * once and caches it, so later calls reuse that same source shape.
 */
using App.Text;
using EvsaNor.Upgrade;
using EvsaNor.Utils;
using Microsoft.Office.Interop.Visio;

namespace App.Visio.Upgrades
{
	internal class GeneralShapeUpgrade : UpgradeToVersionBase
	{
		/// <summary>
		/// Cached result of GetSubProcessIconShape; while it stays null, each call scans the master
		/// again.
		/// </summary>
		private Shape _subProcessIconShape;

		private Shape GetSubProcessIconShape()
		{
			if (_subProcessIconShape == null)
			{
				var master = NewStencils.Masters[_expandedSubProcessMasterName];

				// The inner loop only tests whether a top-level shape has children; the cached
				// value is the last top-level shape in the master with at least one sub-shape, not
				// a child itself.
				foreach (Shape shape in master.Shapes)
				{
					foreach (Shape childShape in shape.Shapes)
					{
						_subProcessIconShape = shape;
					}
				}
			}
			return _subProcessIconShape;
		}


		protected override void GeneralShapePreUpgrade(Shape oldShape, string masterName)
		{
			// Text annotations, expanded sub-processes and the process specification keep their
			// current form.
			if (masterName == _textAnnotationMasterName || masterName == _expandedSubProcessMasterName || masterName == BpmnJsonHelper.PROCESS_SPECIFICATION)
			{
				return;
			}

			// Drop the new version of this shape
			var newShape = oldShape.Drop(GetSubProcessIconShape(), 0.0, 0.0);

			// Position the text within the boundaries of the shape
			newShape.Ext_GetCell(ColumnNames.TXT_PIN_X).set_ResultForce(VisUnitCodes.visInches, 0.0);
			newShape.Ext_GetCell(ColumnNames.TXT_PIN_Y).set_ResultForce(VisUnitCodes.visInches, 0.0);

			// Locking text edit can raise a COM error on some shapes; it is ignored so the rest of
			// the upgrade still runs.
			try
			{
				newShape.Ext_GetCell(ColumnNames.LOCK_TEXTEDIT).FormulaForceU = ShapesheetCells.cellValue_true;
			}
			catch (System.Runtime.InteropServices.COMException)
			{
			}

			newShape.Ext_GetCellValue(ColumnNames.TXT);
			newShape.Ext_GetCellValue(ColumnNames.GARLATOR_TXT);

			// Inserting Property Row
			var row = oldShape.Ext_AddPropRow(ColumnNames.PROP_ARTIFACT_TYPE);

			// The new property row starts with empty type and value formulas.
			oldShape.CellsSRC[Shapesheet.Section.PROP, row, (short)Shapesheet.Prop.TYPE].FormulaU = Common.EMPTY;
			oldShape.CellsSRC[Shapesheet.Section.PROP, row, (short)Shapesheet.Prop.VALUE].FormulaU = Common.EMPTY;

			oldShape.Ext_AddUserRow(ColumnNames.PROP_ARTIFACT_TYPE, BpmnJsonHelper.PROCESS_DOCUMENT);

			Shape parentShape = newShape.Parent;

			// Both text cells are bound by formula to the parent's User.garlatorTxt cell through
			// its NameID, so the icon's text follows the parent's value instead of holding a copy.
			newShape.Ext_GetCell(ColumnNames.TXT).FormulaForceU = "DEPENDSON(Sheet." + parentShape.NameID + "!User.garlatorTxt)";
			newShape.Ext_GetCell(ColumnNames.GARLATOR_TXT).FormulaForceU = StringTable.GetParentTextFormulaPrefix() + parentShape.NameID + "!User.garlatorTxt)";
		}

	}
}
