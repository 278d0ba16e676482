/*
 * Mutable pair of a cell name and a VisCellIndices column, with plain get/set properties and no
 * validation.
 */
using Microsoft.Office.Interop.Visio;

namespace EvsaNor.Upgrade
{
	public class CellAddress
	{
		string cellName;
		VisCellIndices column;

		public string CellName
		{
			get
			{
				return cellName;
			}
			set
			{
				cellName = value;
			}
		}

		public VisCellIndices Column
		{
			get
			{
				return column;
			}
			set
			{
				column = value;
			}
		}
	}
}
