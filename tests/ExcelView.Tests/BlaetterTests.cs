using System;
using System.IO;
using System.Linq;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using static ExcelView.Tests.Ergebnisordner;

namespace ExcelView.Tests
{
    public class BlaetterTests
    {
        // Checks that point p's values of block "basis" stand in row p + 1 from column "spalte" on,
        // one column per value c in "werte", scaled by "faktor".
        private static void Block(Excel._Worksheet blatt, int spalte, int basis, int punkte, double faktor, params int[] werte)
        {
            // Example: basis 1200, value 2 at index 1 of werte, point 3 expects faktor × 1223 in
            // row 4, column spalte + 1.
            for (int p = 1; p <= punkte; p++)
            {
                for (int c = 0; c < werte.Length; c++)
                {
                    // Compared to three decimal places, since the files store the values as
                    // singles.
                    Assert.Equal(faktor * Wert(basis, werte[c], p), Convert.ToDouble(Zelle(blatt, p + 1, spalte + c)), 3);
                }
            }
        }

        private static void Koordinaten(Excel._Worksheet blatt, int punkte)
        {
            Assert.Equal("X [m]", Zelle(blatt, 1, 1));
            Assert.Equal("Y [m]", Zelle(blatt, 1, 2));
            for (int p = 1; p <= punkte; p++)
            {
                // Compared exactly: p + 0.5 and -p are exact as singles, and the cell must hold a
                // boxed double to equal them.
                Assert.Equal(p + 0.5, Zelle(blatt, p + 1, 1));
                Assert.Equal((double)-p, Zelle(blatt, p + 1, 2));
            }
        }

        [Fact]
        public void MomenteBlatt()
        {
            using (Ergebnisordner o = new Ergebnisordner())
            {
                // DIARY.1 gives two load cases and one set; Satz writes the point file, the M, Q
                // and W files of both load cases and the min and max files, all for three points.
                o.Diary(2, 1);
                o.Satz(1, 2, 3);
                Excel._Worksheet blatt = o.NeuesBlatt();
                new Momente(zMax, o.Pfad, "1", o.fx, o.fy, o.entry).OutputM(o.objApp, o.objBook, o.objApp.Workbooks, o.objBook.Worksheets, blatt, 1);

                Assert.Equal("Momente Satz 1", blatt.Name);
                Koordinaten(blatt, 3);
                // Moment load-case blocks start four columns apart: load case 1 at column 3, load
                // case 2 at column 7.
                Assert.Equal("LF 2 mxy", Zelle(blatt, 1, 7));
                Assert.Equal("LF 2 myy", Zelle(blatt, 1, 9));
                // Block 1100 is set 1, load case 1; 1200 is load case 2; 1700 and 1800 are the min
                // and max files.
                Block(blatt, 3, 1100, 3, 1, 1, 2, 3);
                Block(blatt, 7, 1200, 3, 1, 1, 2, 3);
                // Min starts at 3 + 4 × 2 + 1 = 12, one column past where a third load case would
                // begin; max follows four columns later.
                Assert.Equal("min [kNm/m]", Zelle(blatt, 1, 12));
                Block(blatt, 12, 1700, 3, 1, 1, 2, 3);
                Assert.Equal("max [kNm/m]", Zelle(blatt, 1, 16));
                Block(blatt, 16, 1800, 3, 1, 1, 2, 3);
                Assert.True(File.Exists("Momente Satz 1.csv"));
            }
        }

        [Fact]
        public void QuerkraefteBlatt()
        {
            using (Ergebnisordner o = new Ergebnisordner())
            {
                o.Diary(2, 1);
                o.Satz(1, 2, 2);
                Excel._Worksheet blatt = o.NeuesBlatt();
                new Querkraefte(zMax, o.Pfad, "1", o.fx, o.fy, o.entry).OutputQ(o.objApp, o.objBook, o.objApp.Workbooks, o.objBook.Worksheets, blatt, 1);

                Assert.Equal("Querkräfte Satz 1", blatt.Name);
                Koordinaten(blatt, 2);
                // Shear blocks hold two values and start three columns apart: load case 1 at 3,
                // load case 2 at 6.
                Assert.Equal("LF 2 qx", Zelle(blatt, 1, 6));
                Block(blatt, 3, 1100, 2, 1, 1, 2);
                Block(blatt, 6, 1200, 2, 1, 1, 2);
                // Min at 3 + 3 × 2 + 1 = 10, max three columns later at 13.
                Assert.Equal("min [kN/m]", Zelle(blatt, 1, 10));
                Block(blatt, 10, 1700, 2, 1, 1, 2);
                Assert.Equal("max [kN/m]", Zelle(blatt, 1, 13));
                Block(blatt, 13, 1800, 2, 1, 1, 2);
            }
        }

        [Fact]
        public void DurchbiegungenBlatt()
        {
            using (Ergebnisordner o = new Ergebnisordner())
            {
                // No DIARY.1 is written for this sheet; OutputW gets 2, the count of load cases
                // Satz wrote, as an argument instead.
                o.Satz(1, 2, 2);
                Excel._Worksheet blatt = o.NeuesBlatt();
                new Durchbiegungen(zMax, o.Pfad, "1", o.fx, o.fy, o.entry).OutputW(o.objApp, o.objBook, o.objApp.Workbooks, o.objBook.Worksheets, blatt, 2, 1);

                Assert.Equal("Durchbiegungen Satz 1", blatt.Name);
                Koordinaten(blatt, 2);
                Assert.Equal("LF 2", Zelle(blatt, 1, 4));
                // One column per load case, each value 1000 times the file's: point 1 of block
                // 1100 reads 1111 and must show 1111000.
                Block(blatt, 3, 1100, 2, 1000, 1);
                Block(blatt, 4, 1200, 2, 1000, 1);
                // Min at 3 + 2 + 1 = 6, max right after at 7.
                Assert.Equal("min [mm]", Zelle(blatt, 1, 6));
                Block(blatt, 6, 1700, 2, 1000, 1);
                Assert.Equal("max [mm]", Zelle(blatt, 1, 7));
                Block(blatt, 7, 1800, 2, 1000, 1);
            }
        }

        [Fact]
        public void BewehrungBlatt()
        {
            using (Ergebnisordner o = new Ergebnisordner())
            {
                // Besides its point file, the sheet reads SP_ASN1.1: four singles per point, with
                // no point number in front, unlike the files Werte writes.
                o.Punkte(1, 2);
                o.Datei("SP_ASN1.1", w =>
                {
                    for (int p = 1; p <= 2; p++)
                        for (int c = 1; c <= 4; c++) w.Write((float)Wert(900, c, p));
                });
                Excel._Worksheet blatt = o.NeuesBlatt();
                new Bewehrung(zMax, o.Pfad, "1", o.fx, o.fy, o.entry).OutputAs(o.objApp, o.objBook, o.objApp.Workbooks, o.objBook.Worksheets, blatt, 1);

                Assert.Equal("Bewehrung Satz 1", blatt.Name);
                Koordinaten(blatt, 2);
                // Four values from column 3 end at column 6, whose header is as_y_Oben.
                Assert.Equal("as_y_Oben", Zelle(blatt, 1, 6));
                Block(blatt, 3, 900, 2, 1, 1, 2, 3, 4);
            }
        }

        [Fact]
        public void LagerkraefteBlatt()
        {
            using (Ergebnisordner o = new Ergebnisordner())
            {
                o.Diary(2, 1);
                // Two load cases, two edges and one wall; the L_S min and max files hold the
                // values negated.
                o.Lager(2, 2, 1);
                Excel._Worksheet blatt = o.NeuesBlatt();
                new Lagerkraefte(zMax, o.Pfad, "1", o.fx, o.fy, o.entry).OutputL(o.objApp, o.objBook, o.objApp.Workbooks, o.objBook.Worksheets, blatt);

                // Row 1 holds headers, rows 2 and 3 edges 1 and 2, row 4 the wall.
                Assert.Equal("Lagerkräfte", blatt.Name);
                Assert.Equal("Seite", Zelle(blatt, 1, 2));
                // Load case l lands in column l + 2; the negated min and max come out positive,
                // min in column 5 and max in 7, with column 6 left empty.
                Assert.Equal("LF 2", Zelle(blatt, 1, 4));
                // Edge 2: number, side, both load cases, min in column 5 and max in column 7.
                Assert.Equal(new object[] { 12.0, 2.0, 112.0, 212.0, 712.0, null, 812.0 },
                             new[] { 1, 2, 3, 4, 5, 6, 7 }.Select(c => Zelle(blatt, 3, c)));
                // The wall follows the edges.
                Assert.Equal(new object[] { null, null, 151.0, 251.0, 751.0, null, 851.0 },
                             new[] { 1, 2, 3, 4, 5, 6, 7 }.Select(c => Zelle(blatt, 4, c)));
            }
        }
        /// <summary>
        /// Each case puts a block where the A1 address needs two letters, beyond column 26.
        /// </summary>
        [Fact]
        public void SpaltenHinterZ()
        {
            using (Ergebnisordner o = new Ergebnisordner())
            {
                // Momente, 6 load cases: min from column 28 (AB), max from 32 (AF).
                o.Diary(6, 1);
                // Min at 3 + 4 × 6 + 1 = 28, max four columns later.
                o.Satz(1, 6, 1);
                Excel._Worksheet blatt = o.NeuesBlatt();
                new Momente(zMax, o.Pfad, "1", o.fx, o.fy, o.entry).OutputM(o.objApp, o.objBook, o.objApp.Workbooks, o.objBook.Worksheets, blatt, 1);
                Assert.Equal("min [kNm/m]", Zelle(blatt, 1, 28));
                Block(blatt, 28, 1700, 1, 1, 1, 2, 3);
                Block(blatt, 32, 1800, 1, 1, 1, 2, 3);
            }
            using (Ergebnisordner o = new Ergebnisordner())
            {
                // Momente, 12 load cases: min from column 52 (AZ), max from 56 (BD).
                o.Diary(12, 1);
                // Min at 3 + 4 × 12 + 1 = 52.
                o.Satz(1, 12, 1);
                Excel._Worksheet blatt = o.NeuesBlatt();
                new Momente(zMax, o.Pfad, "1", o.fx, o.fy, o.entry).OutputM(o.objApp, o.objBook, o.objApp.Workbooks, o.objBook.Worksheets, blatt, 1);
                Block(blatt, 52, 1700, 1, 1, 1, 2, 3);
                Block(blatt, 56, 1800, 1, 1, 1, 2, 3);
            }
            using (Ergebnisordner o = new Ergebnisordner())
            {
                // Querkräfte, 8 load cases: min from column 28 (AB), max from 31 (AE).
                o.Diary(8, 1);
                // Min at 3 + 3 × 8 + 1 = 28, max three columns later.
                o.Satz(1, 8, 1);
                Excel._Worksheet blatt = o.NeuesBlatt();
                new Querkraefte(zMax, o.Pfad, "1", o.fx, o.fy, o.entry).OutputQ(o.objApp, o.objBook, o.objApp.Workbooks, o.objBook.Worksheets, blatt, 1);
                Block(blatt, 28, 1700, 1, 1, 1, 2);
                Block(blatt, 31, 1800, 1, 1, 1, 2);
            }
            using (Ergebnisordner o = new Ergebnisordner())
            {
                // Durchbiegungen, 26 load cases: load case 26 in column 28 (AB), min in 30, max in 31.
                o.Satz(1, 26, 1);
                Excel._Worksheet blatt = o.NeuesBlatt();
                // Load case 26 sits at 3 + 25 = 28 and reads block 1000 + 100 × 26 = 3600; min at
                // 3 + 26 + 1 = 30.
                new Durchbiegungen(zMax, o.Pfad, "1", o.fx, o.fy, o.entry).OutputW(o.objApp, o.objBook, o.objApp.Workbooks, o.objBook.Worksheets, blatt, 26, 1);
                Block(blatt, 28, 3600, 1, 1000, 1);
                Block(blatt, 30, 1700, 1, 1000, 1);
                Block(blatt, 31, 1800, 1, 1000, 1);
            }
            using (Ergebnisordner o = new Ergebnisordner())
            {
                // Lagerkräfte, 26 load cases: load case 26 in column 28 (AB).
                o.Diary(26, 1);
                // One edge and no wall, so row 2 column 28 must hold Wert(2600, 1, 1) = 2611.
                o.Lager(26, 1, 0);
                Excel._Worksheet blatt = o.NeuesBlatt();
                new Lagerkraefte(zMax, o.Pfad, "1", o.fx, o.fy, o.entry).OutputL(o.objApp, o.objBook, o.objApp.Workbooks, o.objBook.Worksheets, blatt);
                Assert.Equal("LF 26", Zelle(blatt, 1, 28));
                Block(blatt, 28, 2600, 1, 1, 1);
            }
        }

        [Fact]
        public void FehlendeDateiBeendetBlatt()
        {
            using (Ergebnisordner o = new Ergebnisordner())
            {
                o.Diary(2, 1);
                o.Satz(1, 2, 1);
                // M102.1 is set 1's moment file of load case 2.
                File.Delete(o.Pfad + "M102.1");
                Excel._Worksheet blatt = o.NeuesBlatt();
                new Momente(zMax, o.Pfad, "1", o.fx, o.fy, o.entry).OutputM(o.objApp, o.objBook, o.objApp.Workbooks, o.objBook.Worksheets, blatt, 1);

                // Load case 1 and the min header still stand, but row 2 holds neither load case
                // 2's values nor the min values.
                Block(blatt, 3, 1100, 1, 1, 1, 2, 3);
                Assert.Equal("min [kNm/m]", Zelle(blatt, 1, 12));
                Assert.Null(Zelle(blatt, 2, 7));
                Assert.Null(Zelle(blatt, 2, 12));
            }
        }
    }
}
