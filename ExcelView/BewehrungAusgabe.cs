/*
 * Writes Bewehrung's point coordinates as two columns from A2, and four entry values per point (f1
 * to f4) into the block whose top-left cell svar names, both through Ausgabe.Eintragen.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System.Reflection;
namespace ExcelView
{
	partial class Bewehrung
	{
		private void SpannungspunkteAusgeben(Excel._Worksheet objSheet, double[,] faVal)
		{
			svar = "A2";
			range = Ausgabe.Eintragen(objSheet.get_Range(svar, Missing.Value), faVal, iEntries, k => fx[k], k => fy[k]);
		}
		private void BewehrungEintragen(Excel._Worksheet objSheet, double[,] faVal)
		{
			range = Ausgabe.Eintragen(objSheet.get_Range(svar, Missing.Value), faVal, iEntries, k => entry[k].f1, k => entry[k].f2, k => entry[k].f3, k => entry[k].f4);
		}
	}

}
