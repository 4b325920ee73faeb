/*
 * Stand-in for Excel and its interop assembly Microsoft.Office.Interop.Excel: Excel is a host
 * program that does not run here, and no package registry serves the assembly. It holds only the
 * members that ExcelView calls, declared so that the same calls compile against the real one. The
 * cells of each sheet are kept in memory; setting Application.Visible to true stands for Excel
 * showing the workbook and writes every sheet to "<sheet name>.csv" in the current folder: row 1
 * first, values separated by commas, numbers in the invariant culture, empty cells empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        private bool visible;

        public Workbooks Workbooks { get; } = new Workbooks();

        public bool UserControl { get; set; }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;

                if (visible)
                {
                    foreach (_Worksheet sheet in Workbooks.All.SelectMany(book => book.Worksheets.All))
                    {
                        sheet.WriteCsv(sheet.Name + ".csv");
                    }
                }
            }
        }
    }

    public class Workbooks
    {
        internal List<_Workbook> All { get; } = new List<_Workbook>();

        public _Workbook Add(object Template)
        {
            _Workbook book = new _Workbook();
            All.Add(book);
            return book;
        }
    }

    public class _Workbook
    {
        public Sheets Worksheets { get; } = new Sheets();
    }

    public class Sheets
    {
        internal List<_Worksheet> All { get; } = new List<_Worksheet>();

        public object Add()
        {
            _Worksheet sheet = new _Worksheet("Tabelle" + (All.Count + 1));
            All.Add(sheet);
            return sheet;
        }
    }

    public class _Worksheet
    {
        internal readonly Dictionary<(int Row, int Column), object> Values = new Dictionary<(int Row, int Column), object>();

        internal _Worksheet(string name)
        {
            Name = name;
            Cells = new Range(this, 1, 1, 1, 1);
        }

        public string Name { get; set; }

        public Range Cells { get; }

        // Cell1 is an A1 address such as "C2" or "AB2": the letters give the column, the digits
        // the row. Cell2 is not used.
        public Range get_Range(object Cell1, object Cell2)
        {
            string address = ((string)Cell1).ToUpperInvariant();
            int letters = address.TakeWhile(char.IsLetter).Count();
            int column = address.Take(letters).Aggregate(0, (sum, letter) => sum * 26 + letter - 'A' + 1);
            return new Range(this, int.Parse(address.Substring(letters), CultureInfo.InvariantCulture), column, 1, 1);
        }

        internal void WriteCsv(string path)
        {
            int rows = Values.Keys.Select(cell => cell.Row).DefaultIfEmpty(0).Max();
            int columns = Values.Keys.Select(cell => cell.Column).DefaultIfEmpty(0).Max();
            StringBuilder csv = new StringBuilder();

            for (int row = 1; row <= rows; row++)
            {
                for (int column = 1; column <= columns; column++)
                {
                    if (column > 1)
                    {
                        csv.Append(',');
                    }

                    if (Values.TryGetValue((row, column), out object value))
                    {
                        csv.Append(value is double number
                            ? number.ToString("G15", CultureInfo.InvariantCulture)
                            : Convert.ToString(value, CultureInfo.InvariantCulture));
                    }
                }

                csv.Append('\n');
            }

            File.WriteAllText(path, csv.ToString());
        }
    }

    public class Range
    {
        private readonly _Worksheet sheet;
        private readonly int row, column, rows, columns;

        internal Range(_Worksheet sheet, int row, int column, int rows, int columns)
        {
            this.sheet = sheet;
            this.row = row;
            this.column = column;
            this.rows = rows;
            this.columns = columns;
        }

        // Row and column count from 1 at the range's top-left cell.
        public object this[object RowIndex, object ColumnIndex]
        {
            get { return new Range(sheet, row + Convert.ToInt32(RowIndex) - 1, column + Convert.ToInt32(ColumnIndex) - 1, 1, 1); }
            set { sheet.Values[(row + Convert.ToInt32(RowIndex) - 1, column + Convert.ToInt32(ColumnIndex) - 1)] = value; }
        }

        public Range get_Resize(object RowSize, object ColumnSize)
        {
            return new Range(sheet, row, column, Convert.ToInt32(RowSize), Convert.ToInt32(ColumnSize));
        }

        // Setting a two-dimensional array writes as much of its top-left part as fits into the
        // range's cells; getting gives the top-left cell's value.
        public object Value2
        {
            get { return sheet.Values.TryGetValue((row, column), out object value) ? value : null; }
            set
            {
                Array values = (Array)value;
                int firstRow = values.GetLowerBound(0);
                int firstColumn = values.GetLowerBound(1);

                for (int i = 0; i < Math.Min(rows, values.GetLength(0)); i++)
                {
                    for (int j = 0; j < Math.Min(columns, values.GetLength(1)); j++)
                    {
                        sheet.Values[(row + i, column + j)] = values.GetValue(firstRow + i, firstColumn + j);
                    }
                }
            }
        }
    }
}
