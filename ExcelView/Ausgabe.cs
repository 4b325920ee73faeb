using Excel = Microsoft.Office.Interop.Excel;
using System;
namespace ExcelView
{
	static class Ausgabe
	{
		// Puts point k (numbered from 1) into row k - 1 of faVal, one column per value, and writes
		// that block of iEntries rows into the sheet from the range's top-left cell on.
		public static Excel.Range Eintragen(Excel.Range range, double[,] faVal, long iEntries, params Func<int, double>[] columns)
		{
			for (int k = 1; k <= iEntries; k++)
			{
				for (int jj = 0; jj < columns.Length; jj++)
				{
					faVal[k - 1, jj] = columns[jj](k);
				}
			}
			range = range.get_Resize(iEntries, columns.Length);
			range.Value2 = faVal;
			return range;
		}
	}

}
