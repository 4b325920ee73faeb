using System;
using System.IO;
using Excel = Microsoft.Office.Interop.Excel;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ExcelView.Tests
{
    // A temporary SDIR folder of position 1, also the current folder while a test runs, as the
    // Excel stand-in writes its CSV files there.
    sealed class Ergebnisordner : IDisposable
    {
        public const int zMax = 14000;
        public readonly string Pfad = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        public readonly float[] fx = new float[zMax + 1], fy = new float[zMax + 1];
        public readonly Eintrag[] entry = new Eintrag[zMax + 1];
        public readonly Excel.Application objApp = new Excel.Application();
        public readonly Excel._Workbook objBook;
        private readonly string alterOrdner = Directory.GetCurrentDirectory();

        public Ergebnisordner()
        {
            Directory.CreateDirectory(Pfad);
            Directory.SetCurrentDirectory(Pfad);
            for (int k = 0; k <= zMax; k++) entry[k] = new Eintrag();
            objBook = objApp.Workbooks.Add(null);
        }

        // The value that the files hold for column c (from 1) of point p in the block "basis":
        // for set s and load case l the block is 1000 s + 100 l, for min and max 1000 s + 700 and 800.
        public static double Wert(int basis, int c, int p) => basis + 10 * c + p;

        public Excel._Worksheet NeuesBlatt() => (Excel._Worksheet)objBook.Worksheets.Add();

        public static object Zelle(Excel._Worksheet blatt, int zeile, int spalte) => ((Excel.Range)blatt.Cells[zeile, spalte]).Value2;

        public void Datei(string name, Action<BinaryWriter> inhalt)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(Pfad + name)))
            {
                inhalt(writer);
            }
        }

        public void Diary(short iloadcases, short iSets) => Datei("DIARY.1", w => { w.Write(iloadcases); w.Write(iSets); });

        // SP<Satz>: 60 bytes a point, x = p + 0.5 and y = -p.
        public void Punkte(int iSatz, int punkte) => Datei("SP" + iSatz + ".1", w =>
        {
            for (int p = 1; p <= punkte; p++)
            {
                w.Write(p + 0.5f);
                w.Write((float)-p);
                w.Write(new byte[52]);
            }
        });

        // A result file of singles per point: the first is p, the others Wert(basis, c, p).
        public void Werte(string name, int punkte, int singles, int basis) => Datei(name, w =>
        {
            for (int p = 1; p <= punkte; p++)
            {
                w.Write((float)p);
                for (int c = 1; c < singles; c++) w.Write((float)Wert(basis, c, p));
            }
        });

        // Every file of one set that the Momente, Querkräfte and Durchbiegungen sheets read.
        public void Satz(int s, int iloadcases, int punkte)
        {
            Punkte(s, punkte);
            for (int l = 1; l <= iloadcases; l++)
            {
                Werte("M" + s + "0" + l + ".1", punkte, 7, 1000 * s + 100 * l);
                Werte("Q" + s + "0" + l + ".1", punkte, 4, 1000 * s + 100 * l);
                Werte("W" + s + "0" + l + ".1", punkte, 4, 1000 * s + 100 * l);
            }
            foreach (string art in new[] { "M", "Q", "W" })
            {
                Werte(art + "_S" + s + "_0_1_.1", punkte, art == "M" ? 7 : 4, 1000 * s + 700);
                Werte(art + "_S" + s + "_0_2_.1", punkte, art == "M" ? 7 : 4, 1000 * s + 800);
            }
        }

        // LAGER, L0<LF>, LW0<LF> and L_S: edge e is number 10 + e on side e with the force
        // Wert(100 l, 1, e); wall w has Wert(100 l, 5, w); the min and max files are stored negated.
        public void Lager(int iloadcases, int raender, int waende)
        {
            Datei("LAGER.1", w => { w.Write((short)raender); w.Write((short)waende); w.Write((short)0); });
            for (int l = 1; l <= iloadcases; l++)
            {
                int basis = 100 * l;
                Datei("L0" + l + ".1", w =>
                {
                    for (int e = 1; e <= raender; e++)
                    {
                        w.Write((short)(10 + e));
                        w.Write((short)e);
                        w.Write((float)Wert(basis, 1, e));
                        w.Write(0f);
                    }
                });
                Datei("LW0" + l + ".1", w =>
                {
                    w.Write((short)waende);
                    for (int k = 1; k <= waende; k++) w.Write((float)Wert(basis, 5, k));
                });
            }
            foreach (int basis in new[] { 700, 800 })
            {
                Datei("L_S_0_" + (basis / 100 - 6) + "_.1", w =>
                {
                    for (int e = 1; e <= raender; e++) w.Write(-Wert(basis, 1, e));
                    for (int k = 1; k <= waende; k++) w.Write(-Wert(basis, 5, k));
                });
            }
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(alterOrdner);
            Directory.Delete(Pfad, true);
        }
    }
}
