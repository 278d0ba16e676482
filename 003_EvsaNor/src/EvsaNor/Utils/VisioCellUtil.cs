using System;
using System.Collections.Generic;
using System.Linq;
using EvsaNor.CustomProperties;
using EvsaNor.Managers;
using EvsaNor.Models;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json.Linq;
using Microsoft.Win32;

namespace EvsaNor.Utils
{
	public static class VisioCellUtil
	{
		/// <summary>
		/// Verify if a cell could be set manually.
		/// </summary>
		/// <param name="cellName"></param>
		/// <returns></returns>
		public static bool IsManualCell(string cellName)
		{
			if (cellName.StartsWith("Prop.")
					|| cellName.StartsWith("Actions.")
					|| cellName.StartsWith("User."))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Shape cell cannot be just cellName.
		/// Verify if a shape cell has exactly 3 parts as standard.
		/// </summary>
		/// <param name="cellName"></param>
		/// <returns></returns>
		public static bool IsRowCell(string cellName)
		{
			var length = cellName.Split('.').Count();

			if (length == 3)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Get the section, row and cell from a shape cell.
		/// </summary>
		/// <param name="shape"></param>
		/// <param name="cellName">Need to be standardized.</param>
		/// <returns>CellAddress</returns>
		public static CellAddress GetCellAddress(Shape shape, string cellName)
		{
			if (IsManualCell(cellName))
			{
				var cell = shape.Ext_GetCell(cellName);

				return new CellAddress
				{
					Section = cell.Section,
					Row = cell.Row,
					Cell = cell.Column
				};
			}

			return CacheManager.CellAddressCache[cellName];
		}

		public static List<string> GetStringsBetween(string text,
				List<string> found = null)
		{
			if (found == null)
			{
				found = new List<string>();
			}

			if (text.Contains("@@"))
			{
				// Find the index of the first occurrence of "@@"
				var start = text.IndexOf("@@");

				// Find the index of the second occurrence of "@@"
				var end = text.IndexOf("@@", start + 2);

				if (end < 0)
				{
					return found;
				}

				// Extract the substring between the indexes
				var result = text.Substring(start, end - start);
				result = result.Replace("@@", "");
				found.Add(result);
				text = text.Replace("@@" + result + "@@", "");
			}

			if (text.Contains("@@"))
			{
				GetStringsBetween(text, found);
			}

			return found;
		}

		public static double[,] GetConnectionPointsXy(Shape shape)
		{
			var arrayX = GetConnectionsPointByCell(shape, VisCellIndices.visCellFirst);

			var arrayY = GetConnectionsPointByCell(shape, VisCellIndices.visXFormPinY);

			var result = new double[arrayX.Length, 2];

			for (int index = 0; index < arrayX.Length; index++)
			{
				result[index, 0] = (double)arrayX.GetValue(index);
				result[index, 1] = (double)arrayY.GetValue(index);
			}

			return result;
		}

		public static void CheckPropId(Shape shape)
		{
			if (!shape.Ext_IfCellExist("Prop.Id"))
			{
				shape.Ext_AddPropRow("Id", true);
			}

			Cell propIdCell = shape["Prop.Id"];

			if (propIdCell.FormulaU == "0" || string.IsNullOrEmpty(propIdCell.FormulaU))
			{
				propIdCell.FormulaU = "\"_" + Guid.NewGuid() + "\"";
			}
		}

		#region Private methods

		/// <summary>
		/// For standard cells which cannot be changes manually.
		/// </summary>
		/// <param name="shape"></param>
		/// <param name="cellIndices"></param>
		/// <returns></returns>
		private static System.Array GetConnectionsPointByCell(IVShape shape,
				VisCellIndices cellIndices)
		{
			short numberOfConnectionPoints = shape.get_RowCount((short)VisSectionIndices.visSectionConnectionPts);

			// number of element = number of connection point * (the number of VisSectionIndices,the number of row and the number of VisCellIndices)
			short[] codes = new short[numberOfConnectionPoints * 3];

			object[] units = new object[numberOfConnectionPoints];
			short i;

			for (i = 0; i < numberOfConnectionPoints; i++)
			{
				codes[i * 3] = (short)VisSectionIndices.visSectionConnectionPts;
				codes[i * 3 + 1] = i;
				codes[i * 3 + 2] = (short)cellIndices;
				units[i] = VisUnitCodes.visInches;
			}

			System.Array results;
			System.Array position = codes;
			var currentLength = 0;
			System.Array unitCode = units;
			shape.GetResults(ref position, (short)currentLength,
											 ref unitCode, out results);

			var resultsArray = new object[results.Length];

			results.CopyTo(resultsArray, 0);

			return resultsArray;
		}

		#endregion Private methods
	}
}
