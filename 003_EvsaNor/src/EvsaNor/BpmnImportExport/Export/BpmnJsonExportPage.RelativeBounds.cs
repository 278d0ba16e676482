/*
 * Bounds come from the overload that takes the raw Visio shape; a parented shape then has its
 * parent's upper-left corner subtracted from both of its own corners.
 */
using EvsaNor.BpmnImportExport.BpmnImportExport;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json.Linq;

namespace EvsaNor.BpmnImportExport.Export
{
  internal partial class BpmnJsonExportPage
  {
      private dynamic GetBounds(BpmnImportExport.VisioShapeExportWrapper shape)
{
		    dynamic result = GetBounds(shape.VisioShape);

		    if (shape.Parent != null)
		    {
			    dynamic parentBounds = GetBounds(shape.Parent.VisioShape);

			    // Subtracting the same offset from both corners keeps the size unchanged: a child
			    // spanning x 5 to 9 inside a parent whose upper-left x is 2 ends up spanning 3 to
			    // 7.
			    result.upperLeft.x -= parentBounds.upperLeft.x;
			    result.upperLeft.y -= parentBounds.upperLeft.y;
			    result.lowerRight.x -= parentBounds.upperLeft.x;
			    result.lowerRight.y -= parentBounds.upperLeft.y;
		    }
		    return result;
	    }
  }
}
