/*
 * Reads the load-case and set counts from DIARY, opens a new Excel workbook and, for each set,
 * adds a sheet each for moments, shear forces, deflections and Bewehrung, then one support-force
 * sheet. All writers share the same fx, fy and entry arrays, so each overwrites what the previous
 * one read.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.IO;
using System.Reflection;
namespace ExcelView
{
	class Program
	{
		static void Main(string[] args)
		{
			const int zMax = 14000;
			// args[0] is joined to file names with no separator, so it must end with one; args[1]
			// is the file extension.
			string sPath = args[0];
			string sPos = args[1];
			string sDiary = sPath + "DIARY." + sPos;
			if (!File.Exists(sDiary))
			{
				Console.WriteLine("Der file " + sDiary + " fehlt!");
				return;
			}
			int iloadcases, iSets;
			ZahlDerLFundSaetzeLesen(sDiary, out iloadcases, out iSets);
			// The readers fill from index 1 and leave index 0 unused, so up to zMax points fit.
			float[] fx = new float[zMax + 1];
			float[] fy = new float[zMax + 1];
			Eintrag[] entry = new Eintrag[zMax + 1];
			for (int k = 0; k <= zMax; k++) entry[k] = new Eintrag();
			Excel.Application objApp = new Excel.Application();
			Excel.Workbooks objBooks = objApp.Workbooks;
			Excel._Workbook objBook = objBooks.Add(Missing.Value);
			Excel.Sheets objSheets = objBook.Worksheets;
			Momente momente = new Momente(zMax, sPath, sPos, fx, fy, entry);
			Querkraefte querkraefte = new Querkraefte(zMax, sPath, sPos, fx, fy, entry);
			Durchbiegungen durchbiegungen = new Durchbiegungen(zMax, sPath, sPos, fx, fy, entry);
			Bewehrung bewehrung = new Bewehrung(zMax, sPath, sPos, fx, fy, entry);
			for (int iSatz = 1; iSatz <= iSets; iSatz++)
			{
				momente.OutputM(objApp, objBook, objBooks, objSheets, (Excel._Worksheet)objSheets.Add(), iSatz);
				querkraefte.OutputQ(objApp, objBook, objBooks, objSheets, (Excel._Worksheet)objSheets.Add(), iSatz);
				durchbiegungen.OutputW(objApp, objBook, objBooks, objSheets, (Excel._Worksheet)objSheets.Add(), iloadcases, iSatz);
				bewehrung.OutputAs(objApp, objBook, objBooks, objSheets, (Excel._Worksheet)objSheets.Add(), iSatz);
			}
			Lagerkraefte lagerkraefte = new Lagerkraefte(zMax, sPath, sPos, fx, fy, entry);
			lagerkraefte.OutputL(objApp, objBook, objBooks, objSheets, (Excel._Worksheet)objSheets.Add());
			// Excel is left visible under the user's control.
			objApp.Visible = true;
			objApp.UserControl = true;
		}
		/// <summary>
		/// DIARY starts with two Int16: load cases, then sets.
		/// </summary>
		static void ZahlDerLFundSaetzeLesen(string s0, out int iloadcases, out int iSets)
		{
			FileStream fs = new FileStream(s0, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			iloadcases = br.ReadInt16();
			iSets = br.ReadInt16();
			fs.Close();
		}
	}

}
