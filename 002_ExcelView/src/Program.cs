using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.IO;
namespace ExcelView
{
	class Program
	{
		static void ZahlDerLFundSaetzeLesen(string s0, out int iloadcases, out int iSets)
		{
			FileStream fs = new FileStream(s0, FileMode.Open);
			BinaryReader br = new BinaryReader(fs);
			iloadcases = (Int16)br.ReadInt16();
			iSets = (Int16)br.ReadInt16();
			fs.Close();
		}
	}

}
