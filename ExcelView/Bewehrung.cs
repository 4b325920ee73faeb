/*
 * Fills one worksheet for a numbered set by writing headers, reading x/y points from a binary file
 * and four reinforcement values per entry from a second file, then handing both to the
 * sheet-writing methods. OutputAs fixes the order: s1 holds the current file path and iEntries the
 * latest entry count, so each reader must run right after s1 is set. If either file is absent,
 * output stops early and Excel is not made visible.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.IO;
using System.Text;//StringBuilder-Class is within


namespace ExcelView
{
	partial class Bewehrung
	{
		Microsoft.Office.Interop.Excel.Range range;
		string svar, s1, sPath, sPos;
		float[] fx, fy;
		Eintrag[] entry;
		long iEntries;
		public Bewehrung(int zMax, string Path, string Pos, float[] ffx, float[] ffy, Eintrag[] entryY)
		{
			fx = ffx;
			fy = ffy;
			entry = entryY;
			sPath = Path;
			sPos = Pos;
		}
		public void OutputAs(Microsoft.Office.Interop.Excel.Application objApp, Excel._Workbook objBook, Excel.Workbooks objBooks, Excel.Sheets objSheets, Excel._Worksheet objSheet, int iSatz)
		{
			TabellenTexte(objSheet, iSatz);
			// For set 3 and position "P1" this gives sPath + "SP3.P1".
			s1 = sPath + "SP" + Convert.ToString(iSatz) + "." + sPos;
			if (!File.Exists(s1)) return;
			SpannungspunkteEinlesen();
			// Row 0 stays unused because entries are indexed from 1.
			double[,] faVal = new double[iEntries + 1, 5];
			SpannungspunkteAusgeben(objSheet, faVal);
			s1 = sPath + "SP_ASN" + Convert.ToString(iSatz) + "." + sPos;
			if (!File.Exists(s1)) return;
			BewehrungEinlesen();
			svar = "C2";
			BewehrungEintragen(objSheet, faVal);
			objApp.Visible = true;
			objApp.UserControl = true;
		}
		private void BewehrungEinlesen()
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			long length = fs.Length;
			// Each record is four 4-byte singles, so a 64-byte file gives 4 entries.
			iEntries = length / 4 / 4;
			BinaryReader br = new BinaryReader(fs);
			// Starts at 1, so entry must hold at least iEntries + 1 non-null items.
			for (int ii = 1; ii <= iEntries; ii++)
			{
				entry[ii].f1 = br.ReadSingle();
				entry[ii].f2 = br.ReadSingle();
				entry[ii].f3 = br.ReadSingle();
				entry[ii].f4 = br.ReadSingle();
			}
			fs.Close();
		}
		private void TabellenTexte(Microsoft.Office.Interop.Excel._Worksheet objSheet, int iSet)
		{
			objSheet.Cells[1, 1] = "X [m]";
			objSheet.Cells[1, 2] = "Y [m]";
			objSheet.Cells[1, 3] = "as_x_Unten";
			objSheet.Cells[1, 4] = "as_y_Unten";
			objSheet.Cells[1, 5] = "as_x_Oben";
			objSheet.Cells[1, 6] = "as_y_Oben";
			objSheet.Name = "Bewehrung Satz " + Convert.ToString(iSet);
		}
		private void SpannungspunkteEinlesen()
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			long length = fs.Length;
			// A 180-byte file gives 3 points of 60 bytes each.
			iEntries = length / 60;
			BinaryReader br = new BinaryReader(fs);
			for (int ii = 1; ii <= iEntries; ii++)
			{
				// Only the first two singles of each record are read, so the seek skips the other
				// 52 bytes.
				br.BaseStream.Seek((ii - 1) * 60, SeekOrigin.Begin);
				fx[ii] = br.ReadSingle();
				fy[ii] = br.ReadSingle();
			}
			fs.Close();
		}
	}

}
