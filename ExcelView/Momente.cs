/*
 * Builds one moment sheet per set: X and Y of the points from the SP file in columns A and B,
 * three moment columns per load case from the M files, then three columns each for min and max
 * from the M_S files. TabellenKoepfe fixes the column layout, the Spalte methods turn a column
 * number into the cell name svar, and each write goes through the shared entry array, so every
 * read must come just before its column choice and write. A missing file ends the sheet early.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.IO;
namespace ExcelView
{
	partial class Momente
	{
		Microsoft.Office.Interop.Excel.Range range;
		int iloadcases;
		string svar, sLetters;
		int ii;
		float[] fx, fy;
		string s1, sPath, sPos;
		Eintrag[] entry;
		long iEntries;
		public Momente(int zMax, string Path, string Pos, float[] ffx, float[] ffy, Eintrag[] entryY)
		{
			fx = ffx;
			fy = ffy;
			entry = entryY;
			sPath = Path;
			sPos = Pos;
		}
		public void OutputM(Microsoft.Office.Interop.Excel.Application objApp, Excel._Workbook objBook, Excel.Workbooks objBooks, Excel.Sheets objSheets, Excel._Worksheet objSheet, int iSatz)
		{
			int iColumnStartMin;
			int iColumnStartMax;
			string sDiary = sPath + "DIARY." + sPos;
			if (!File.Exists(sDiary)) return;
			ZahlLFLesen(sDiary);
			int[] iColumnStartLC;
			TabellenKoepfe(objSheet, iSatz, out iColumnStartMin, out iColumnStartMax, out iColumnStartLC);

			sLetters = "0ABCDEFGHIJKLMNOPQRSTUVWXYZ";
			s1 = sPath + "SP" + Convert.ToString(iSatz) + "." + sPos;
			if (!File.Exists(s1)) return;
			SpannungspunkteEinlesen();
			// Sized from the point count; each moment write fills three of its columns, and
			// iloadcases + 3 always leaves at least three.
			double[,] faVal = new double[iEntries + 1, iloadcases + 3];
			SpannungspunkteEintragen(objSheet, faVal);
			for (ii = 1; ii <= iloadcases; ii++)
			{
				s1 = sPath + "M" + Convert.ToString(iSatz) + "0" + Convert.ToString(ii) + "." + sPos;
				if (!File.Exists(s1)) return;
				MomenteEinlesen();
				SpalteBestimmen(iColumnStartLC);
				MomenteEintragen(objSheet, faVal);
				// After the last load case the M_S files for min and max follow, with the same
				// three values per point.
				if (ii == iloadcases)
				{
					s1 = sPath + "M_S" + Convert.ToString(iSatz) + "_0_1_." + sPos;
					if (!File.Exists(s1)) return;
					MomenteEinlesen();
					SpalteMinBestimmen(iColumnStartMin);
					MomenteMinEintragen(objSheet, faVal);
					s1 = sPath + "M_S" + Convert.ToString(iSatz) + "_0_2_." + sPos;
					if (!File.Exists(s1)) return;
					MomenteEinlesen();
					SpalteMaxBestimmen(iColumnStartMax);
					MomenteMaxEintragen(objSheet, faVal);
				}
				objApp.Visible = true;
				objApp.UserControl = true;
			}
		}
		/// <summary>
		/// Same conversion as SpalteBestimmen, for the max column.
		/// </summary>
		private void SpalteMaxBestimmen(int iColumnStartMax)
		{
			char cVal;
			int iNewPos;
			if (iColumnStartMax < sLetters.Length)
			{
				cVal = sLetters[iColumnStartMax];
				svar = cVal.ToString() + "2";
			}
			else
			{
				iNewPos = iColumnStartMax + 1 - sLetters.Length;
				if (iNewPos == 0) iNewPos = 1;
				svar = Convert.ToString(sLetters[(iNewPos - 1) / 26 + 1]) + Convert.ToString(sLetters[(iNewPos - 1) % 26 + 1]) + "2";
			}
		}
		private void SpalteMinBestimmen(int iColumnStartMin)
		{
			char cVal;
			int iNewPos;
			if (iColumnStartMin < sLetters.Length)
			{
				cVal = sLetters[iColumnStartMin];
				svar = cVal.ToString() + "2";
			}
			else
			{
				iNewPos = iColumnStartMin + 1 - sLetters.Length;
				if (iNewPos == 0) iNewPos = 1;
				svar = Convert.ToString(sLetters[(iNewPos - 1) / 26 + 1]) + Convert.ToString(sLetters[(iNewPos - 1) % 26 + 1]) + "2";
			}
		}
		/// <summary>
		/// Column numbers up to 26 map to one letter, since index 0 of sLetters is never read here;
		/// beyond that two letters, e.g. 27 gives iNewPos 1 and "AA2".
		/// </summary>
		private void SpalteBestimmen(int[] iColumnStartLC)
		{
			char cVal;
			int iNewPos;
			if (iColumnStartLC[ii] < sLetters.Length)
			{
				cVal = sLetters[iColumnStartLC[ii]];
				svar = cVal.ToString() + "2";
			}
			else
			{
				iNewPos = iColumnStartLC[ii] + 1 - sLetters.Length;
				if (iNewPos == 0) iNewPos = 1;
				svar = Convert.ToString(sLetters[(iNewPos - 1) / 26 + 1]) + Convert.ToString(sLetters[(iNewPos - 1) % 26 + 1]) + "2";
			}
		}
		/// <summary>
		/// Records are seven floats (28 bytes); the second to fourth go into f1, f2 and f3 from
		/// index 1, the rest are skipped, and iEntries becomes the record count.
		/// </summary>
		private void MomenteEinlesen()
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			long length = fs.Length;
			iEntries = length / 4 / 7;
			BinaryReader br = new BinaryReader(fs);
			for (int ii = 1; ii <= iEntries; ii++)
			{
				br.ReadSingle();
				entry[ii].f1 = br.ReadSingle();
				entry[ii].f2 = br.ReadSingle();
				entry[ii].f3 = br.ReadSingle();
				br.ReadSingle();
				br.ReadSingle();
				br.ReadSingle();
			}
			fs.Close();
		}
		/// <summary>
		/// Reads the first two floats of each 60-byte record as X and Y into fx and fy from index
		/// 1.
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
		/// <summary>
		/// Each load case takes four columns, three values and an empty one, starting at 3; min
		/// begins five after the last start and max nine after, e.g. 2 load cases start at 3 and 7,
		/// min at 12 and max at 16. Headings mxy, mxx and myy go in the first three.
		/// </summary>
		private void TabellenKoepfe(Microsoft.Office.Interop.Excel._Worksheet objSheet, int iSatz, out int iColumnStartMin, out int iColumnStartMax, out int[] iColumnStartLC)
		{
			iColumnStartLC = new int[iloadcases + 1];
			iColumnStartLC[1] = 3;
			for (int ii = 2; ii <= iloadcases; ii++)
			{
				iColumnStartLC[ii] = iColumnStartLC[ii - 1] + 4;
			}
			iColumnStartMin = iColumnStartLC[iloadcases] + 5;
			iColumnStartMax = iColumnStartLC[iloadcases] + 9;
			objSheet.Cells[1, 1] = "X [m]";
			objSheet.Cells[1, 2] = "Y [m]";
			objSheet.Name = "Momente Satz " + Convert.ToString(iSatz);
			for (int ii = 1; ii <= iloadcases; ii++)
			{
				for (int jj = 1; jj <= 3; jj++)
				{
					if (jj == 1)
					{
						objSheet.Cells[1, iColumnStartLC[ii] + (jj - 1)] = "LF " + Convert.ToString(ii) + " mxy";
					}
					else if (jj == 2)
					{
						objSheet.Cells[1, iColumnStartLC[ii] + (jj - 1)] = "LF " + Convert.ToString(ii) + " mxx";
					}
					else if (jj == 3)
					{
						objSheet.Cells[1, iColumnStartLC[ii] + (jj - 1)] = "LF " + Convert.ToString(ii) + " myy";
					}
				}
			}
			objSheet.Cells[1, iColumnStartMin] = "min [kNm/m]";
			objSheet.Cells[1, iColumnStartMax] = "max [kNm/m]";
		}
		private void ZahlLFLesen(string s0)
		{
			FileStream fs = new FileStream(s0, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			iloadcases = br.ReadInt16();
			fs.Close();
		}
	}

}
