/*
 * Upgrades each general shape by adding a hidden attachment indicator. A copy of the stencil's
 * attachment shape is dropped into the shape, and its size is tied to a new boolean HasAttachment
 * property. Page, attachment and Comment shapes are skipped. The template shape is looked up once
 * from the attachment master and cached for the shapes that follow.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Visio;
using EvsaNor.Utils;
using EvsaNor.Upgrade.Versions;

namespace EvsaNor.Upgrade.Versions
{
    class To4_3_2 : UpgradeToVersionBase
    {        
        private Shape _attachShape = null;
        private Shape AttachShape
        {
            get
            {
                // Picks the last top-level shape of the attachment master that has at least one
                // subshape. If none has one, the field stays null and the scan repeats on the next
                // read. The master lookup throws KeyNotFoundException when the stencil has no
                // attachment master.
                if (_attachShape == null)
                {
                    Master attachment = NewStencils.Masters["attachment"];
                    foreach (Shape shape in attachment.Shapes)
                    {
                        foreach (Shape attachShape in shape.Shapes)
                        {
                            _attachShape = shape;
                        }                        
                    }
                }
                return _attachShape;
            }
        }
        protected override void GeneralShapePreUpgrade(Shape shape, string masterName)
        {            
            if (masterName == "Page" || masterName == "attachment" || masterName == "Comment")
            {
                return;
            }
            //Create new attach shape
            Shape attachedShape = shape.Drop(AttachShape, 0, 0);

            attachedShape.Ext_GetCell("PinX").set_ResultForce((short)VisUnitCodes.visInches, 0);
            attachedShape.Ext_GetCell("PinY").set_ResultForce((short)VisUnitCodes.visInches, 0);
            // A COMException while setting the fill is swallowed, which leaves the dropped shape's
            // fill unchanged.
            try
            {
                attachedShape.Ext_GetCell("FillForegnd").FormulaForceU = "THEMEGUARD(MSOTINT(RGB(255,255,255),-50))";
            }
            catch (COMException)
            {                
            }
            attachedShape.Ext_GetCellValue("Width");
            attachedShape.Ext_GetCellValue("Height");            
            
            // Replaces any existing HasAttachment row, so the flag always starts as FALSE.
            short row = shape.Ext_AddPropRow("HasAttachment");
            shape.get_CellsSRC((int)VisSectionIndices.visSectionProp, row, (int)VisCellIndices.visCustPropsType).FormulaU = Convert.ToString((int)VisCellVals.visPropTypeBool);
            shape.get_CellsSRC((int)VisSectionIndices.visSectionProp, row, (int)VisCellIndices.visCustPropsValue).FormulaU = "FALSE";

            shape.Ext_AddUserRow("HasAttachment", "Prop.HasAttachment");
            
            Shape parent = (Shape)attachedShape.Parent;
            // FALSE evaluates to 0 in the ShapeSheet, so the marker measures 0 by 0 until the flag
            // is set; with TRUE it becomes 3 mm wide and 5 mm high.
            attachedShape.Ext_GetCell("Width").FormulaForceU = "3MM*" + parent.NameID + "!User.HasAttachment";
            attachedShape.Ext_GetCell("Height").FormulaForceU = "5MM*" + parent.NameID + "!User.HasAttachment";
        }
    }
}
