// Stand-in for the C1.C1Excel workbook classes that 009_XLSFilter calls (C1XLBook, XLSheet,
// XLCell), written from those callers. Reading and writing .xls files is handed on to NPOI.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace C1.C1Excel
{
    /// <summary>A workbook; a new book already has one empty sheet.</summary>
    public class C1XLBook : Component
    {
        private readonly XLSheetCollection sheets = new XLSheetCollection();

        public C1XLBook()
        {
            sheets.Add(new XLSheet());
        }

        public XLSheetCollection Sheets
        {
            get { return sheets; }
        }

        public void Load(string fileName)
        {
            IWorkbook workbook;
            using (FileStream stream = File.OpenRead(fileName))
                workbook = WorkbookFactory.Create(stream);
            // Only cell values are read: sheet names, cell styles and formulas are dropped, unlike
            // C1XLBook, which keeps them on its sheets and cells.
            sheets.Clear();
            for (int s = 0; s < workbook.NumberOfSheets; s++)
            {
                ISheet source = workbook.GetSheetAt(s);
                var sheet = new XLSheet();
                for (int r = source.FirstRowNum; r <= source.LastRowNum; r++)
                {
                    IRow row = source.GetRow(r);
                    if (row == null) continue;
                    for (int c = 0; c < row.LastCellNum; c++)
                    {
                        ICell cell = row.GetCell(c);
                        if (cell != null) sheet[r, c].Value = ValueOf(cell, cell.CellType);
                    }
                }
                sheets.Add(sheet);
            }
        }

        public void Save(string fileName)
        {
            var workbook = new HSSFWorkbook();
            for (int s = 0; s < sheets.Count; s++)
            {
                XLSheet sheet = sheets[s];
                // Sheets are written as Sheet1, Sheet2 and so on, whatever they were called. This
                // stub keeps no sheet name, unlike C1XLBook's XLSheet, which has a Name.
                ISheet target = workbook.CreateSheet("Sheet" + (s + 1));
                for (int r = 0; r < sheet.Rows.Count; r++)
                {
                    IRow row = target.CreateRow(r);
                    for (int c = 0; c < sheet.Columns.Count; c++)
                    {
                        object value = sheet.GetValue(r, c);
                        if (value == null) continue;
                        ICell cell = row.CreateCell(c);
                        if (value is double || value is int || value is float || value is decimal)
                            cell.SetCellValue(Convert.ToDouble(value));
                        else if (value is bool)
                            cell.SetCellValue((bool)value);
                        else
                            cell.SetCellValue(value.ToString());
                    }
                }
            }
            using (FileStream stream = File.Create(fileName))
                workbook.Write(stream);
        }

        private static object ValueOf(ICell cell, CellType type)
        {
            switch (type)
            {
                case CellType.Numeric: return cell.NumericCellValue;
                case CellType.String: return cell.StringCellValue;
                case CellType.Boolean: return cell.BooleanCellValue;
                case CellType.Formula: return ValueOf(cell, cell.CachedFormulaResultType);
                default: return null;
            }
        }
    }

    public class XLSheetCollection
    {
        private readonly List<XLSheet> items = new List<XLSheet>();

        public XLSheet this[int index]
        {
            get { return items[index]; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        internal void Add(XLSheet sheet)
        {
            items.Add(sheet);
        }

        internal void Clear()
        {
            items.Clear();
        }
    }

    /// <summary>A sheet; rows and columns grow as cells are touched.</summary>
    public class XLSheet
    {
        private readonly Dictionary<long, XLCell> cells = new Dictionary<long, XLCell>();
        private readonly XLCount rows = new XLCount();
        private readonly XLCount columns = new XLCount();

        public XLCount Rows
        {
            get { return rows; }
        }

        public XLCount Columns
        {
            get { return columns; }
        }

        public XLCell this[int row, int col]
        {
            get
            {
                long key = ((long)row << 32) | (uint)col;
                XLCell cell;
                if (!cells.TryGetValue(key, out cell))
                {
                    cell = new XLCell();
                    cells.Add(key, cell);
                }
                rows.Count = Math.Max(rows.Count, row + 1);
                columns.Count = Math.Max(columns.Count, col + 1);
                return cell;
            }
        }

        internal object GetValue(int row, int col)
        {
            XLCell cell;
            return cells.TryGetValue(((long)row << 32) | (uint)col, out cell) ? cell.Value : null;
        }
    }

    public class XLCount
    {
        public int Count { get; internal set; }
    }

    public class XLCell
    {
        public object Value { get; set; }
    }
}
