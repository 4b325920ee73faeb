/*
 * Writes X and Y from A2 and a single deflection column, entry's f2, at svar; min and max reuse
 * the same write, so svar must be set before each call.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System.Reflection;
namespace ExcelView
{
	partial class Durchbiegungen
	{
		private void SpannungspunkteAusgeben(Excel._Worksheet objSheet, double[,] faVal)
		{
			svar = "A2";
			range = Ausgabe.Eintragen(objSheet.get_Range(svar, Missing.Value), faVal, iEntries, k => fx[k], k => fy[k]);
		}
		private void DurchbiegungenEintragen(Excel._Worksheet objSheet, double[,] faVal)
		{
			range = Ausgabe.Eintragen(objSheet.get_Range(svar, Missing.Value), faVal, iEntries, k => entry[k].f2);
		}
		private void MinDurchbiegungenEintragen(Excel._Worksheet objSheet, double[,] faVal)
		{
			DurchbiegungenEintragen(objSheet, faVal);
		}
		private void MaxDurchbiegungenEintragen(Excel._Worksheet objSheet, double[,] faVal)
		{
			DurchbiegungenEintragen(objSheet, faVal);
		}
	}

}
