/*
 * Builds one shear-force sheet per set: X and Y of the points from the SP file in columns A and B,
 * two values per load case from the Q files, then two columns each for min and max from the Q_S
 * files. Reads fill the shared entry array and iEntries, the Spalte methods set the cell name svar
 * from the layout TabellenKoepfe computes, and WerteEintragen writes there, in that order for each
 * file. A missing file ends the sheet early.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.IO;
namespace ExcelView
{
	partial class Querkraefte
	{
		Microsoft.Office.Interop.Excel.Range range;
		int iloadcases, iSets;
		string svar, sLetters;
		int ii;
		float[] fx, fy;
		string s1, sPath, sPos;
		Eintrag[] entry;
		long iEntries;
		public Querkraefte(int zMax, string Path, string Pos, float[] ffx, float[] ffy, Eintrag[] entryY)
		{
			fx = ffx;
			fy = ffy;
			entry = entryY;
			sPath = Path;
			sPos = Pos;
		}
		public void OutputQ(Microsoft.Office.Interop.Excel.Application objApp, Excel._Workbook objBook, Excel.Workbooks objBooks, Excel.Sheets objSheets, Excel._Worksheet objSheet, int iSatz)
		{
			int iColumnStartMin;
			int iColumnStartMax;
			string sDiary = sPath + "DIARY." + sPos;
			if (!File.Exists(sDiary)) return;
			ZahlDerLFEinlesen(sDiary);
			int[] iColumnStartLC = new int[iloadcases + 1];
			TabellenKoepfe(objSheet, iSatz, iColumnStartLC, out iColumnStartMin, out iColumnStartMax);
			sLetters = "0ABCDEFGHIJKLMNOPQRSTUVWXYZ";
			s1 = sPath + "SP" + Convert.ToString(iSatz) + "." + sPos;
			if (!File.Exists(s1)) return;
			SpannungspunkteEinlesen();
			// Sized from the point count; each shear write fills two of its columns.
			double[,] faVal = new double[iEntries + 1, iloadcases + 3];
			SpannungspunkteAusgeben(objSheet, faVal);
			for (ii = 1; ii <= iloadcases; ii++)
			{
				s1 = sPath + "Q" + Convert.ToString(iSatz) + "0" + Convert.ToString(ii) + "." + sPos;
				if (!File.Exists(s1)) return;
				QuerkraefteEinlesen();
				SpalteBestimmen(iColumnStartLC);
				WerteEintragen(objSheet, faVal);
				// The min and max files come after the last load case and have the same record
				// layout as the load-case files.
				if (ii == iloadcases)
				{
					s1 = sPath + "Q_S" + Convert.ToString(iSatz) + "_0_1_." + sPos;
					if (!File.Exists(s1)) return;
					QuerkraefteEinlesen();
					SpalteMinQ(iColumnStartMin);
					AusgabeMinQ(objSheet, faVal);
					s1 = sPath + "Q_S" + Convert.ToString(iSatz) + "_0_2_." + sPos;
					if (!File.Exists(s1)) return;
					QuerkraefteEinlesen();
					SpalteMaxQ(iColumnStartMax);
					AusgabeMaxQ(objSheet, faVal);
				}
				objApp.Visible = true;
				objApp.UserControl = true;
			}
		}
		/// <summary>
		/// Same conversion as SpalteBestimmen, for the max column.
		/// </summary>
		private void SpalteMaxQ(int iColumnStartMax)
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
		private void SpalteMinQ(int iColumnStartMin)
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
		/// Columns 1 to 26 give one letter of sLetters, larger ones two letters, e.g. 28 gives
		/// iNewPos 2 and "AB2", and 52 gives "AZ2".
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
		/// Records are four floats (16 bytes); the second and third go into f1 and f2 from index 1,
		/// and iEntries becomes the record count.
		/// </summary>
		private void QuerkraefteEinlesen()
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			long length = fs.Length;
			iEntries = length / 4 / 4;
			BinaryReader br = new BinaryReader(fs);
			for (int ii = 1; ii <= iEntries; ii++)
			{
				br.ReadSingle();
				entry[ii].f1 = br.ReadSingle();
				entry[ii].f2 = br.ReadSingle();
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
		/// Each load case takes three columns, qx, qy and an empty one, starting at 3; min begins
		/// four after the last start and max seven after, e.g. 2 load cases start at 3 and 6, min
		/// at 10 and max at 13.
		/// </summary>
		private void TabellenKoepfe(Microsoft.Office.Interop.Excel._Worksheet objSheet, int iSatz, int[] iColumnStartLC, out int iColumnStartMin, out int iColumnStartMax)
		{
			iColumnStartLC[1] = 3;
			for (int ii = 2; ii <= iloadcases; ii++)
			{
				iColumnStartLC[ii] = iColumnStartLC[ii - 1] + 3;
			}
			iColumnStartMin = iColumnStartLC[iloadcases] + 4;
			iColumnStartMax = iColumnStartLC[iloadcases] + 7;
			objSheet.Cells[1, 1] = "X [m]";
			objSheet.Cells[1, 2] = "Y [m]";
			objSheet.Name = "Querkräfte Satz " + Convert.ToString(iSatz);
			for (int ii = 1; ii <= iloadcases; ii++)
			{
				for (int jj = 1; jj <= 2; jj++)
				{
					if (jj == 1)
					{
						objSheet.Cells[1, iColumnStartLC[ii] + (jj - 1)] = "LF " + Convert.ToString(ii) + " qx";
					}
					else if (jj == 2)
					{
						objSheet.Cells[1, iColumnStartLC[ii] + (jj - 1)] = "LF " + Convert.ToString(ii) + " qy";
					}
				}
			}
			objSheet.Cells[1, iColumnStartMin] = "min [kN/m]";
			objSheet.Cells[1, iColumnStartMax] = "max [kN/m]";
		}
		/// <summary>
		/// DIARY gives the load-case count, then the number of sets.
		/// </summary>
		private void ZahlDerLFEinlesen(string s0)
		{
			FileStream fs = new FileStream(s0, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			iloadcases = br.ReadInt16();
			iSets = br.ReadInt16();
			fs.Close();
		}
	}

}
