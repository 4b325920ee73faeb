/*
 * Builds the support-force sheet: DIARY gives the load-case count, LAGER the counts of macros,
 * walls and piers. The first load-case file also supplies two integer columns at A2; then each
 * load case's macro forces go into its column from row 2, with the wall forces from its LW file
 * directly below. Last, the L_S files give negated min and max values for macros and walls.
 * Methods pass state through the fields s1, svar, ii and entry, so s1 must name the file before
 * each reader runs.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.IO;
using System.Reflection;
namespace ExcelView
{
	class Lagerkraefte
	{
		Microsoft.Office.Interop.Excel.Range range;
		int iloadcases;
		string svar, sLetters;
		int ii;
		float[] fx, fy;
		string s1, sPath, sPos;
		Eintrag[] entry;
		public Lagerkraefte(int zMax, string Path, string Pos, float[] ffx, float[] ffy, Eintrag[] entryY)
		{
			fx = ffx;
			fy = ffy;
			entry = entryY;
			sPath = Path;
			sPos = Pos;
		}
		public void OutputL(Microsoft.Office.Interop.Excel.Application objApp, Excel._Workbook objBook, Excel.Workbooks objBooks, Excel.Sheets objSheets, Excel._Worksheet objSheet)
		{
			int iColumnStartMin;
			int iColumnStartMax;
			int iEntriesMacros, iEntriesPiers, iEntriesWalls;
			int iRow = 0, iEntriesW = 0;
			string sDiary = sPath + "DIARY." + sPos;
			if (!File.Exists(sDiary)) return;
			ZahlDerLFEinlesen(sDiary);
			int[] iColumnStartLC = new int[iloadcases + 1];
			TabellenKoepfe(objSheet, iColumnStartLC, out iColumnStartMin, out iColumnStartMax);
			sLetters = "0ABCDEFGHIJKLMNOPQRSTUVWXYZ";
			s1 = sPath + "LAGER." + sPos;
			if (!File.Exists(s1)) return;
			ZahlMacrosWaendeStuetzenEinlesen(out iEntriesMacros, out iEntriesPiers, out iEntriesWalls);
			// faVal has room for all macro and wall rows in two columns; faWall holds one column
			// of wall values.
			double[,] faVal = new double[iEntriesMacros + iEntriesWalls + 1, 2];
			double[,] faWall = new double[iEntriesWalls + 1, 1];
			for (ii = 1; ii <= iloadcases; ii++)
			{
				s1 = sPath + "L0" + Convert.ToString(ii) + "." + sPos;
				if (!File.Exists(s1)) return;
				// The two integer columns are written once, from the first load-case file.
				if (ii == 1)
				{
					int[,] iRet = new int[iEntriesMacros + 1, 2];
					int iEdges = EdgeNumbersAndMacroNumbersEinlesen(iEntriesMacros, iRet);
					svar = "A2";
					range = Ausgabe.Eintragen(objSheet.get_Range(svar, Missing.Value), faVal, iEdges, k => iRet[k - 1, 0], k => iRet[k - 1, 1]);
				}
				LagerkraefteRandEinlesen(iEntriesMacros);
				SpalteBestimmenRandkraefte(iColumnStartLC);
				range = Ausgabe.Eintragen(objSheet.get_Range(svar, Missing.Value), faVal, iEntriesMacros, k => entry[k].f1);
				s1 = sPath + "LW0" + Convert.ToString(ii) + "." + sPos;
				if (!File.Exists(s1)) return;
				WandLagerkraefteEinlesen(ref iRow, ref iEntriesW, faWall);
				// The Range indexer counts from 1 at svar's cell, so [iEntriesMacros + 1, 1] is
				// sheet row iEntriesMacros + 2, the first row below the macro block.
				range = ((Excel.Range)objSheet.get_Range(svar, Missing.Value)[iEntriesMacros + 1, 1]).get_Resize(iEntriesW, 1);
				range.Value2 = faWall;
				objApp.Visible = true;
				objApp.UserControl = true;
			}
			s1 = sPath + "L_S_0_1_." + sPos;
			if (!File.Exists(s1)) return;
			LagerkraefteRandMinEinlesen(iEntriesMacros);
			range = Ausgabe.Eintragen((Excel.Range)objSheet.Cells[2, iColumnStartMin], faVal, iEntriesMacros, k => entry[k].f1);
			// The same min file is read again from its start, macro values first, so the wall
			// values land at entry[iEntriesMacros + 1] onward and go to the rows below the macros.
			WaendeMinKraefteEinlesen(iEntriesMacros, iEntriesWalls);
			range = Ausgabe.Eintragen((Excel.Range)objSheet.Cells[iEntriesMacros + 2, iColumnStartMin], faVal, iEntriesWalls, k => entry[iEntriesMacros + k].f1);
			s1 = sPath + "L_S_0_2_." + sPos;
			if (!File.Exists(s1)) return;
			LagerkraefteRandMaxEinlesen(iEntriesMacros);
			range = Ausgabe.Eintragen((Excel.Range)objSheet.Cells[2, iColumnStartMax], faVal, iEntriesMacros, k => entry[k].f2);
			WaendeMaxKraefteEinlesen(iEntriesMacros, iEntriesWalls);
			range = Ausgabe.Eintragen((Excel.Range)objSheet.Cells[iEntriesMacros + 2, iColumnStartMax], faVal, iEntriesWalls, k => entry[iEntriesMacros + k].f2);
			objApp.Visible = true;
			objApp.UserControl = true;
		}
		/// <summary>
		/// Reads iEntriesMacros doubles, then iEntriesWalls doubles, from the start of s1, storing
		/// each negated as a float in f2, with walls placed after the macros.
		/// </summary>
		private void WaendeMaxKraefteEinlesen(int iEntriesMacros, int iEntriesWalls)
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			for (int ii = 1; ii <= iEntriesMacros; ii++)
			{
				entry[ii].f2 = Convert.ToSingle(-br.ReadDouble());
			}
			for (int ii = 1; ii <= iEntriesWalls; ii++)
			{
				entry[iEntriesMacros + ii].f2 = Convert.ToSingle(-br.ReadDouble());
			}
			fs.Close();
		}
		/// <summary>
		/// Same as the max reader, but into f1.
		/// </summary>
		private void WaendeMinKraefteEinlesen(int iEntriesMacros, int iEntriesWalls)
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			for (int ii = 1; ii <= iEntriesMacros; ii++)
			{
				entry[ii].f1 = Convert.ToSingle(-br.ReadDouble());
			}
			for (int ii = 1; ii <= iEntriesWalls; ii++)
			{
				entry[iEntriesMacros + ii].f1 = Convert.ToSingle(-br.ReadDouble());
			}
			fs.Close();
		}
		/// <summary>
		/// Reads the first iEntriesMacros doubles of s1, negated, into f2.
		/// </summary>
		private void LagerkraefteRandMaxEinlesen(int iEntriesMacros)
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			for (int ii = 1; ii <= iEntriesMacros; ii++)
			{
				entry[ii].f2 = Convert.ToSingle(-br.ReadDouble());
			}
			fs.Close();
		}
		private void LagerkraefteRandMinEinlesen(int iEntriesMacros)
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			for (int ii = 1; ii <= iEntriesMacros; ii++)
			{
				entry[ii].f1 = -Convert.ToSingle(br.ReadDouble());
			}
			fs.Close();
		}
		/// <summary>
		/// The file starts with an Int16 count, then one float per wall; the values fill faRet from
		/// row 0 and the count is returned through iEntriesW.
		/// </summary>
		private void WandLagerkraefteEinlesen(ref int iRow, ref int iEntriesW, double[,] faRet)
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			iEntriesW = br.ReadInt16();
			iRow = 0;
			for (int ii = 1; ii <= iEntriesW; ii++)
			{
				faRet[iRow, 0] = br.ReadSingle();
				iRow++;
			}
			fs.Close();
		}
		/// <summary>
		/// Turns load case ii's column number into a row-2 cell name, one letter up to 26 and two
		/// letters beyond, e.g. column 28 gives iNewPos 2 and "AB2".
		/// </summary>
		private void SpalteBestimmenRandkraefte(int[] iColumnStartLC)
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
		/// Records are 12 bytes, two Int16 then two floats; only the first float is kept, in
		/// entry[k].f1.
		/// </summary>
		private void LagerkraefteRandEinlesen(int iEntriesMacros)
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			for (int ii = 1; ii <= iEntriesMacros; ii++)
			{
				br.ReadInt16();
				br.ReadInt16();
				entry[ii].f1 = br.ReadSingle();
				br.ReadSingle();
			}
			fs.Close();
		}
		/// <summary>
		/// Reads the two Int16 of each 12-byte record into iRet from row 0, skips the floats, and
		/// returns the row count, which equals iEntriesMacros.
		/// </summary>
		private int EdgeNumbersAndMacroNumbersEinlesen(int iEntriesMacros, int[,] iRet)
		{
			int iRow;
			FileStream fs = new FileStream(s1, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			iRow = 0;
			for (int ii = 1; ii <= iEntriesMacros; ii++)
			{
				iRet[iRow, 0] = br.ReadInt16();
				iRet[iRow, 1] = br.ReadInt16();
				br.ReadSingle();
				br.ReadSingle();
				iRow++;
			}
			fs.Close();
			return iRow;
		}
		/// <summary>
		/// LAGER starts with three Int16: macros, walls, then piers.
		/// </summary>
		private void ZahlMacrosWaendeStuetzenEinlesen(out int iEntriesMacros, out int iEntriesPiers, out int iEntriesWalls)
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			iEntriesMacros = br.ReadInt16();
			iEntriesWalls = br.ReadInt16();
			iEntriesPiers = br.ReadInt16();
			fs.Close();
		}
		/// <summary>
		/// Load cases take columns 3, 4, 5 and so on; min sits one column after the last and max
		/// three after, e.g. 2 load cases give columns 3 and 4, min 5 and max 7.
		/// </summary>
		private void TabellenKoepfe(Microsoft.Office.Interop.Excel._Worksheet objSheet, int[] iColumnStartLC, out int iColumnStartMin, out int iColumnStartMax)
		{
			iColumnStartLC[1] = 3;
			for (int ii = 2; ii <= iloadcases; ii++)
			{
				iColumnStartLC[ii] = iColumnStartLC[ii - 1] + 1;
			}
			iColumnStartMin = iColumnStartLC[iloadcases] + 1;
			iColumnStartMax = iColumnStartLC[iloadcases] + 3;
			objSheet.Cells[1, 1] = "Rand";
			objSheet.Cells[1, 2] = "Seite";
			objSheet.Name = "Lagerkräfte";
			for (int ii = 1; ii <= iloadcases; ii++)
			{
				objSheet.Cells[1, iColumnStartLC[ii]] = "LF " + Convert.ToString(ii);
			}
		}
		/// <summary>
		/// Only the first Int16 of DIARY is read, as the load-case count.
		/// </summary>
		private void ZahlDerLFEinlesen(string s0)
		{
			FileStream fs = new FileStream(s0, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			iloadcases = br.ReadInt16();
			fs.Close();
		}
	}

}
