/*
 * Builds one deflection sheet per set: headings, X and Y of the points from the SP file in columns
 * A and B, one column per load case from the W files, then min and max columns from the W_S files.
 * Each read fills the shared arrays and iEntries, a column method sets the cell name svar, and an
 * output method writes there, in that order. A missing file ends the sheet with whatever is
 * already written.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.IO;
namespace ExcelView
{
	partial class Durchbiegungen
	{
		Microsoft.Office.Interop.Excel.Range range;
		int iloadcases;
		string svar, sLetters;
		int ii;
		float[] fx, fy;
		string s1, sPath, sPos;
		Eintrag[] entry;
		long iEntries;
		public Durchbiegungen(int zMax, string Path, string Pos, float[] ffx, float[] ffy, Eintrag[] entryY)
		{
			fx = ffx;
			fy = ffy;
			entry = entryY;
			sPath = Path;
			sPos = Pos;
		}
		public void OutputW(Microsoft.Office.Interop.Excel.Application objApp, Excel._Workbook objBook, Excel.Workbooks objBooks, Excel.Sheets objSheets, Excel._Worksheet objSheet, int iloadcasesI, int iSatz)
		{
			iloadcases = iloadcasesI;
			sLetters = "0ABCDEFGHIJKLMNOPQRSTUVWXYZ";
			TabellenTexte(objSheet, iSatz);
			s1 = sPath + "SP" + Convert.ToString(iSatz) + "." + sPos;
			if (!File.Exists(s1)) return;
			SpannungspunkteEinlesen();
			// faVal is sized from the point count and reused for every later block; each call
			// fills only the columns it writes.
			double[,] faVal = new double[iEntries + 1, iloadcases + 3];
			SpannungspunkteAusgeben(objSheet, faVal);
			for (ii = 1; ii <= iloadcases; ii++)
			{
				s1 = sPath + "W" + Convert.ToString(iSatz) + "0" + Convert.ToString(ii) + "." + sPos;
				if (!File.Exists(s1)) return;
				DurchbiegungenEinlesen();
				// Load case ii goes to column ii + 2, so load case 1 lands in column C.
				SpalteBestimmen();
				DurchbiegungenEintragen(objSheet, faVal);
				// After the last load case the min and max files follow; with 3 load cases they go
				// to columns 7 (G) and 8 (H), matching the headings TabellenTexte wrote.
				if (ii == iloadcases)
				{
					s1 = sPath + "W_S" + Convert.ToString(iSatz) + "_0_1_." + sPos;
					if (!File.Exists(s1)) return;
					DurchbiegungenEinlesen();
					SpalteFuerMinBestimmen();
					MinDurchbiegungenEintragen(objSheet, faVal);
					s1 = sPath + "W_S" + Convert.ToString(iSatz) + "_0_2_." + sPos;
					if (!File.Exists(s1)) return;
					DurchbiegungenEinlesen();
					SpalteFuerMaxBestimmen();
					MaxDurchbiegungenEintragen(objSheet, faVal);
				}
				// Excel is made visible and handed to the user after each load case.
				objApp.Visible = true;
				objApp.UserControl = true;
			}
		}
		private void ZahlLFLesen(string s0)
		{
			FileStream fs = new FileStream(s0, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			iloadcases = br.ReadInt16();
			fs.Close();
		}
		/// <summary>
		/// Column iloadcases + 5 becomes a row-2 cell name: 1 to 26 map to one letter of sLetters,
		/// larger numbers to two, e.g. 27 gives iNewPos 1 and "AA2", 53 gives iNewPos 27 and "BA2";
		/// two letters reach column 702 (ZZ).
		/// </summary>
		private void SpalteFuerMaxBestimmen()
		{
			char cVal;
			int iNewPos;
			if ((iloadcases + 5) < sLetters.Length)
			{
				cVal = sLetters[(iloadcases + 5)];
				svar = cVal.ToString() + "2";
			}
			else
			{
				iNewPos = iloadcases + 5 + 1 - sLetters.Length;
				if (iNewPos == 0) iNewPos = 1;

				svar = Convert.ToString(sLetters[(iNewPos - 1) / 26 + 1]) + Convert.ToString(sLetters[(iNewPos - 1) % 26 + 1]) + "2";
			}
		}
		/// <summary>
		/// Same conversion as the max column, for column iloadcases + 4.
		/// </summary>
		private void SpalteFuerMinBestimmen()
		{
			char cVal;
			int iNewPos;
			if ((iloadcases + 4) < sLetters.Length)
			{
				cVal = sLetters[(iloadcases + 4)];
				svar = cVal.ToString() + "2";
			}
			else
			{
				iNewPos = iloadcases + 4 + 1 - sLetters.Length;
				if (iNewPos == 0) iNewPos = 1;
				svar = Convert.ToString(sLetters[(iNewPos - 1) / 26 + 1]) + Convert.ToString(sLetters[(iNewPos - 1) % 26 + 1]) + "2";
			}
		}
		private void SpalteBestimmen()
		{
			char cVal;
			int iNewPos;
			if ((ii + 2) < sLetters.Length)
			{
				cVal = sLetters[(ii + 2)];
				svar = cVal.ToString() + "2";
			}
			else
			{
				iNewPos = ii + 2 + 1 - sLetters.Length;
				if (iNewPos == 0) iNewPos = 1;
				svar = Convert.ToString(sLetters[(iNewPos - 1) / 26 + 1]) + Convert.ToString(sLetters[(iNewPos - 1) % 26 + 1]) + "2";
			}
		}
		/// <summary>
		/// Records are four floats (16 bytes); only the second is kept, multiplied by 1000, in
		/// entry[k].f2 from index 1, and iEntries becomes this file's record count.
		/// </summary>
		private void DurchbiegungenEinlesen()
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			long length = fs.Length;
			iEntries = length / 4 / 4;
			BinaryReader br = new BinaryReader(fs);
			for (int ii = 1; ii <= iEntries; ii++)
			{
				br.ReadSingle();
				entry[ii].f2 = br.ReadSingle() * 1000;
				br.ReadSingle();
				br.ReadSingle();
			}
			fs.Close();
		}
		private void TabellenTexte(Microsoft.Office.Interop.Excel._Worksheet objSheet, int iSet)
		{
			objSheet.Cells[1, 1] = "X [m]";
			objSheet.Cells[1, 2] = "Y [m]";

			for (int ii = 1; ii <= iloadcases; ii++)
			{
				objSheet.Cells[1, ii + 2] = "LF " + Convert.ToString(ii);
			}
			objSheet.Cells[1, iloadcases + 4] = "min [mm]";
			objSheet.Cells[1, iloadcases + 5] = "max [mm]";
			objSheet.Name = "Durchbiegungen Satz " + Convert.ToString(iSet);
		}
		/// <summary>
		/// Records are 60 bytes; seeking to each record's start reads its first two floats as X and
		/// Y into fx and fy from index 1, skipping the rest.
		/// </summary>
		private void SpannungspunkteEinlesen()
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			long length = fs.Length;
			iEntries = length / 60;
			BinaryReader br = new BinaryReader(fs);
			for (int ii = 1; ii <= iEntries; ii++)
			{
				br.BaseStream.Seek((ii - 1) * 60, SeekOrigin.Begin);
				fx[ii] = br.ReadSingle();
				fy[ii] = br.ReadSingle();
			}
			fs.Close();
		}

	}

}
