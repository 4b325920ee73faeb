using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.IO;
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
		private void WandeMaxKraefteEinlesen(int iEntriesMacros, int iEntriesWalls)
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			for (int ii = 1; ii <= iEntriesMacros; ii++)
			{
				double afValPerWall;
				afValPerWall = br.ReadDouble();
				entry[ii].f2 = Convert.ToSingle(-afValPerWall);
			}
			for (int ii = 1; ii <= iEntriesWalls; ii++)
			{
				double afValPerWall;
				afValPerWall = br.ReadDouble();
				entry[ii].f2 = Convert.ToSingle(-afValPerWall);
			}
			fs.Close();
		}
		private void WaendeMinKraefteEinlesen(int iEntriesMacros, int iEntriesWalls)
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			for (int ii = 1; ii <= iEntriesMacros; ii++)
			{
				double afValPerWall;
				afValPerWall = br.ReadDouble();
				entry[ii].f1 = Convert.ToSingle(-afValPerWall);
			}
			for (int ii = 1; ii <= iEntriesWalls; ii++)
			{
				double afValPerWall;
				afValPerWall = br.ReadDouble();
				entry[ii].f1 = Convert.ToSingle(-afValPerWall);
			}
			fs.Close();
		}
		private void LagerkraefteRandMaxEinlesen(int iEntriesMacros)
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			for (int ii = 1; ii <= iEntriesMacros; ii++)
			{
				double afValPerWall;
				afValPerWall = br.ReadDouble();
				entry[ii].f2 = Convert.ToSingle(-afValPerWall);
			}
			fs.Close();
		}
		private void LagerkraefteRandMinEinlesen(int iEntriesMacros)
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			for (int ii = 1; ii <= iEntriesMacros; ii++)
			{
				double afValPerWall;
				afValPerWall = br.ReadDouble();
				entry[ii].f1 = -Convert.ToSingle(afValPerWall);
			}
			fs.Close();
		}
		private void WandLagerkraefteEinlesen(ref int iRow, ref int iEntriesW, double[,] saRet)
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			iEntriesW = (Int16)br.ReadInt16();
			iRow = 0;
			for (int ii = 1; ii <= iEntriesW; ii++)
			{
				saRet[iRow, 0] = br.ReadSingle();
				iRow++;
			}
		}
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
				iNewPos = iColumnStartLC[ii] - sLetters.Length;
				if (iNewPos == 0) iNewPos = 1;
				svar = Convert.ToString(sLetters[1]) + Convert.ToString(sLetters[iNewPos]) + "2";
			}
		}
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
		private void ZahlMacrosWaendeStuetzenEinlesen(out int iEntriesMacros, out int iEntriesPiers, out int iEntriesWalls)
		{
			FileStream fs = new FileStream(s1, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			iEntriesMacros = (Int16)br.ReadInt16();
			iEntriesWalls = (Int16)br.ReadInt16();
			iEntriesPiers = (Int16)br.ReadInt16();
			fs.Close();
		}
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
		private void ZahDerLFEinesenl(string s0)
		{
			FileStream fs = new FileStream(s0, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			iloadcases = (Int16)br.ReadInt16();
			fs.Close();
		}
	}

}
