// Stand-in for the Microsoft Office Excel interop. Not the real product.
// A plain in-memory application: workbooks, worksheets and ranges holding the cells they are given.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Keeps each worksheet's cells in memory, reached through Application, Workbooks, Workbook,
    /// Sheets and Range, and each Workbooks.Add makes the new workbook active, which Worksheets
    /// needs.
    /// </summary>
    public class Application
    {
        private static readonly List<Application> started = new List<Application>();

        public Application()
        {
            Workbooks = new Workbooks(this);
            started.Add(this);
        }

        // The Excel instances this process started, in order: how a caller reaches a running Excel (as GetActiveObject would).
        public static IReadOnlyList<Application> Started => started.AsReadOnly();

        public bool Visible { get; set; }

        public Workbooks Workbooks { get; }

        public Workbook ActiveWorkbook { get; internal set; }

        public Sheets Worksheets
        {
            get
            {
                if (ActiveWorkbook == null)
                    throw new InvalidOperationException("No workbook is open.");
                return ActiveWorkbook.Worksheets;
            }
        }
    }

    public class Workbooks
    {
        private readonly Application application;
        private readonly List<Workbook> workbooks = new List<Workbook>();

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        /// <summary>
        /// The template argument is ignored here, unlike Excel, which builds the new workbook from
        /// it.
        /// </summary>
        public Workbook Add(object template = null)
        {
            var workbook = new Workbook();
            workbooks.Add(workbook);
            application.ActiveWorkbook = workbook;
            return workbook;
        }
    }

    public class Workbook
    {
        internal Workbook()
        {
            Worksheets = new Sheets();
            Worksheets.Add(new Worksheet());
        }

        public Sheets Worksheets { get; }
    }

    public class Sheets
    {
        private readonly List<Worksheet> sheets = new List<Worksheet>();

        // 1-based, as in Excel.
        public Worksheet this[object index] => sheets[Convert.ToInt32(index) - 1];

        internal void Add(Worksheet sheet)
        {
            sheets.Add(sheet);
        }
    }

    public class Worksheet
    {
        private readonly Dictionary<long, object> cells = new Dictionary<long, object>();

        public Range Cells => new Range(this, 1, 1, int.MaxValue, int.MaxValue);

        // Cell references in the A1 style, e.g. get_Range("A6", "T40").
        public Range get_Range(object cell1, object cell2)
        {
            ParseA1((string)cell1, out int row1, out int column1);
            ParseA1((string)(cell2 ?? cell1), out int row2, out int column2);
            return new Range(this, Math.Min(row1, row2), Math.Min(column1, column2), Math.Max(row1, row2), Math.Max(column1, column2));
        }

        internal object GetCell(int row, int column)
        {
            cells.TryGetValue(Key(row, column), out object value);
            return value;
        }

        internal void SetCell(int row, int column, object value)
        {
            if (value == null)
                cells.Remove(Key(row, column));
            else
                cells[Key(row, column)] = value;
        }

        internal void Clear(int top, int left, int bottom, int right)
        {
            var keys = new List<long>(cells.Keys);
            foreach (long key in keys)
            {
                int row = (int)(key >> 32), column = (int)(key & 0xFFFFFFFF);
                if (row >= top && row <= bottom && column >= left && column <= right)
                    cells.Remove(key);
            }
        }

        private static long Key(int row, int column) => ((long)row << 32) | (uint)column;

        private static void ParseA1(string reference, out int row, out int column)
        {
            string text = reference.Replace("$", "").Trim().ToUpperInvariant();
            int i = 0;
            column = 0;
            while (i < text.Length && text[i] >= 'A' && text[i] <= 'Z')
                column = column * 26 + (text[i++] - 'A' + 1);
            if (column == 0 || i == text.Length || !int.TryParse(text.Substring(i), out row) || row < 1)
                throw new ArgumentException("Not an A1 cell reference: " + reference);
        }
    }

    public class Range
    {
        private readonly Worksheet sheet;
        private readonly int top, left, bottom, right;

        internal Range(Worksheet sheet, int top, int left, int bottom, int right)
        {
            this.sheet = sheet;
            this.top = top;
            this.left = left;
            this.bottom = bottom;
            this.right = right;
        }

        // Cells[row, column] is relative to the range's top-left cell; reading it gives the one-cell range.
        public object this[object rowIndex, object columnIndex]
        {
            get
            {
                int row = top + Convert.ToInt32(rowIndex) - 1, column = left + Convert.ToInt32(columnIndex) - 1;
                return new Range(sheet, row, column, row, column);
            }
            set
            {
                var cell = (Range)this[rowIndex, columnIndex];
                cell.Value = value is Range range ? range.Value : value;
            }
        }

        // The value of the range's top-left cell: the add-in reads and writes one cell at a time.
        public object Value
        {
            // A range of several cells gives one value here, unlike Excel, which gives a
            // two-dimensional array.
            get { return sheet.GetCell(top, left); }
            // Only the top-left cell is set, unlike Excel, where one value assigned to a larger
            // range fills every cell.
            set { sheet.SetCell(top, left, value); }
        }

        public object ClearContents()
        {
            sheet.Clear(top, left, bottom, right);
            return true;
        }
    }
}
