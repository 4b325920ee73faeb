using System;
using System.IO;
using Xunit;

namespace ExcelView.Tests
{
    public class ProgrammTests
    {
        private static void Start(params string[] args) => typeof(Momente).Assembly.EntryPoint.Invoke(null, new object[] { args });

        [Fact]
        public void MainSchreibtDieBlaetterJedesSatzes()
        {
            using (Ergebnisordner o = new Ergebnisordner())
            {
                o.Diary(2, 2);
                o.Satz(1, 2, 1);
                o.Satz(2, 2, 1);
                o.Lager(2, 1, 1);
                // DIARY.1 names two sets, so the Satz 2 files show Main writes a sheet per set.
                Start(o.Pfad, "1");

                foreach (string blatt in new[] { "Momente", "Querkräfte", "Durchbiegungen", "Bewehrung" })
                {
                    Assert.True(File.Exists(blatt + " Satz 2.csv"), blatt);
                }
                // Row 2 of set 2: x 1.5, y -1, then Wert(2100, c, 1) = 2111, 2121, 2131 for load
                // case 1.
                Assert.StartsWith("1.5,-1,2111,2121,2131,", File.ReadAllLines("Momente Satz 2.csv")[1]);
                // Edge 1: number 11, side 1, load cases 111 and 211, min 711, empty column 6, max
                // 811.
                Assert.Equal("11,1,111,211,711,,811", File.ReadAllLines("Lagerkräfte.csv")[1]);
            }
        }

        [Fact]
        public void OhneDiaryMeldungUndKeinBlatt()
        {
            using (Ergebnisordner o = new Ergebnisordner())
            using (StringWriter ausgabe = new StringWriter())
            {
                // Console.SetOut is process-wide, so the old writer is put back in finally.
                TextWriter konsole = Console.Out;
                Console.SetOut(ausgabe);
                try
                {
                    Start(o.Pfad, "1");
                }
                finally
                {
                    Console.SetOut(konsole);
                }

                Assert.Equal("Der file " + o.Pfad + "DIARY.1 fehlt!" + Environment.NewLine, ausgabe.ToString());
                Assert.Empty(Directory.GetFiles(o.Pfad, "*.csv"));
            }
        }
    }
}
