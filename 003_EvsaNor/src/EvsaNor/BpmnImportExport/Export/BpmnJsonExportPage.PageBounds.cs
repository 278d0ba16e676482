/*
 * Builds a JSON bounds object for a Visio page. One nested object holds two page-sheet cell values
 * read in inches and multiplied by 92. The other holds zeros under the same two keys.
 */
using Microsoft.Office.Interop.Visio;
using App.Text;
using Newtonsoft.Json.Linq;

namespace EvsaNor.BpmnImportExport.Export
{
	internal partial class BpmnJsonExportPage
	{
		private object getBounds(Page page)
		{
			dynamic childNodeKey1 = new JObject();
			// Both nested objects must exist before the lines below index into them.
			childNodeKey1[StringDecoder.DecodedString232()] = new JObject();
			childNodeKey1[StringDecoder.DecodedString233()] = new JObject();

			// Example: a cell reading 8.5 inches is stored as 782.0.
			childNodeKey1[StringDecoder.DecodedString233()][StringDecoder.DecodedString234()] = (page.PageSheet.get_CellsU(StringDecoder.DecodedString191()).get_Result(Microsoft.Office.Interop.Visio.VisUnitCodes.visInches) * 92.0);
			childNodeKey1[StringDecoder.DecodedString233()][StringDecoder.DecodedString235()] = (page.PageSheet.get_CellsU(StringDecoder.DecodedString169()).get_Result(Microsoft.Office.Interop.Visio.VisUnitCodes.visInches) * 92.0);

			// This nested object gets fixed zeros rather than cell values.
			childNodeKey1[StringDecoder.DecodedString232()][StringDecoder.DecodedString234()] = 0;
			childNodeKey1[StringDecoder.DecodedString232()][StringDecoder.DecodedString235()] = 0;
			return childNodeKey1;
		}
	}
}
