// Stand-in for Infragistics.Documents.Excel (workbook read and write), written from the callers in
// RenneBex.Modules.Activities and RenneBex.Modules.Projects: Excel import, the Excel template and the Excel exports. Real work: every call hands on to
// the ClosedXML package (.xlsx). Rows and cells are 0-based as the callers use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using ClosedXML.Excel;

namespace Infragistics.Documents.Excel
{
    public enum WorkbookFormat { Excel2007 }
    public enum ExcelDefaultableBoolean { Default, False, True }
    public enum VerticalCellAlignment { Default, Top, Center, Bottom }

    public class Workbook
    {
        internal readonly XLWorkbook Book;
        public WorksheetCollection Worksheets { get; }

        public Workbook() : this(new XLWorkbook()) { }
        private Workbook(XLWorkbook book) { Book = book; Worksheets = new WorksheetCollection(book); }

        /// <summary>Reads an .xlsx file (an old binary .xls is refused by ClosedXML); the load options are not used.</summary>
        public static Workbook Load(string fileName, object loadOptions = null) => new Workbook(new XLWorkbook(fileName));

        /// <summary>Nothing to switch: ClosedXML writes .xlsx (Excel 2007), the one format the callers set.</summary>
        public void SetCurrentFormat(WorkbookFormat format) { }

        /// <summary>The columns a sheet of the .xlsx format can hold.</summary>
        public int MaxColumnCount => XLHelper.MaxColumnNumber;

        public void Save(Stream stream) => Book.SaveAs(stream);
    }

    public class WorksheetCollection
    {
        private readonly XLWorkbook _book;
        internal WorksheetCollection(XLWorkbook book) { _book = book; }
        public Worksheet this[int index] => new Worksheet(_book.Worksheet(index + 1));
        public Worksheet Add(string name) => new Worksheet(_book.Worksheets.Add(name));
    }

    public class Worksheet
    {
        internal readonly IXLWorksheet Sheet;
        internal Worksheet(IXLWorksheet sheet) { Sheet = sheet; Rows = new WorksheetRowCollection(this); Shapes = new WorksheetShapeCollection(this); }
        public WorksheetRowCollection Rows { get; }
        public WorksheetShapeCollection Shapes { get; }

        /// <summary>Width in 1/256 of a character, as in Excel's BIFF units (5000 is about 19.5 characters).</summary>
        public int DefaultColumnWidth
        {
            get => (int)Math.Round(Sheet.ColumnWidth * 256);
            set => Sheet.ColumnWidth = value / 256.0;
        }
    }

    /// <summary>Enumerates the rows that hold something (as a loaded sheet's allocated rows), in order.</summary>
    public class WorksheetRowCollection : IEnumerable<WorksheetRow>
    {
        private readonly Worksheet _sheet;
        internal WorksheetRowCollection(Worksheet sheet) { _sheet = sheet; }
        public WorksheetRow this[int index] => new WorksheetRow(_sheet, index);
        public IEnumerator<WorksheetRow> GetEnumerator() =>
            _sheet.Sheet.RowsUsed().Select(r => new WorksheetRow(_sheet, r.RowNumber() - 1)).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class WorksheetRow
    {
        internal readonly Worksheet Sheet;
        internal WorksheetRow(Worksheet sheet, int index) { Sheet = sheet; Index = index; Cells = new WorksheetCellCollection(this); }
        internal IXLRow Row => Sheet.Sheet.Row(Index + 1);
        public int Index { get; }
        public WorksheetCellCollection Cells { get; }
        public IWorksheetCellFormat CellFormat => new CellFormatImpl(Row.Style);
        public int OutlineLevel { get => Row.OutlineLevel; set => Row.OutlineLevel = value; }
        public void SetCellValue(int columnIndex, object value) => Cells[columnIndex].Value = value;
    }

    public class WorksheetCellCollection
    {
        private readonly WorksheetRow _row;
        internal WorksheetCellCollection(WorksheetRow row) { _row = row; }
        public WorksheetCell this[int index] => new WorksheetCell(_row, index);
    }

    public class WorksheetCell
    {
        private readonly WorksheetRow _row;
        internal WorksheetCell(WorksheetRow row, int columnIndex) { _row = row; ColumnIndex = columnIndex; }
        internal Worksheet Worksheet => _row.Sheet;
        internal IXLCell Cell => _row.Sheet.Sheet.Cell(_row.Index + 1, ColumnIndex + 1);
        internal int RowIndex => _row.Index;
        public int ColumnIndex { get; }

        /// <summary>
        /// null for an empty cell, string for text, double for numbers (a date reads back as its
        /// OLE Automation serial number), bool for booleans.
        /// </summary>
        public object Value
        {
            get
            {
                var v = Cell.Value;
                switch (v.Type)
                {
                    case XLDataType.Blank: return null;
                    case XLDataType.Text: return v.GetText();
                    case XLDataType.Number: return v.GetNumber();
                    case XLDataType.Boolean: return v.GetBoolean();
                    case XLDataType.DateTime: return v.GetDateTime().ToOADate();
                    case XLDataType.TimeSpan: return v.GetTimeSpan().TotalDays;
                    default: return v.ToString();
                }
            }
            set => Cell.Value = value == null ? Blank.Value : XLCellValue.FromObject(value);
        }

        /// <summary>The cell's rectangle from the sheet's top left corner, in twips (1/1440 inch).</summary>
        public Rect GetBoundsInTwips()
        {
            var s = Worksheet.Sheet;
            double x = 0, y = 0;
            for (int c = 1; c <= ColumnIndex; c++) x += ColumnTwips(s.Column(c).Width);
            for (int r = 1; r <= RowIndex; r++) y += s.Row(r).Height * 20;
            return new Rect(x, y, ColumnTwips(s.Column(ColumnIndex + 1).Width), s.Row(RowIndex + 1).Height * 20);
        }

        // Column width in characters to twips: about 7 pixels a character plus 5 pixels padding, 15 twips a pixel at 96 dpi.
        internal static double ColumnTwips(double width) => (width * 7 + 5) * 15;
    }

    public interface IWorksheetCellFormat
    {
        IWorkbookFont Font { get; }
        VerticalCellAlignment VerticalAlignment { get; set; }
    }

    public interface IWorkbookFont
    {
        ExcelDefaultableBoolean Bold { get; set; }
    }

    internal class CellFormatImpl : IWorksheetCellFormat, IWorkbookFont
    {
        private readonly IXLStyle _style;
        internal CellFormatImpl(IXLStyle style) { _style = style; }
        public IWorkbookFont Font => this;
        public ExcelDefaultableBoolean Bold
        {
            get => _style.Font.Bold ? ExcelDefaultableBoolean.True : ExcelDefaultableBoolean.False;
            set => _style.Font.Bold = value == ExcelDefaultableBoolean.True;
        }
        public VerticalCellAlignment VerticalAlignment
        {
            get => _style.Alignment.Vertical == XLAlignmentVerticalValues.Center ? VerticalCellAlignment.Center
                 : _style.Alignment.Vertical == XLAlignmentVerticalValues.Top ? VerticalCellAlignment.Top : VerticalCellAlignment.Bottom;
            set => _style.Alignment.Vertical = value == VerticalCellAlignment.Center ? XLAlignmentVerticalValues.Center
                 : value == VerticalCellAlignment.Top ? XLAlignmentVerticalValues.Top : XLAlignmentVerticalValues.Bottom;
        }
    }

    /// <summary>A picture anchored between two cells; corner positions are percentages (0-100) of the cell.</summary>
    public class WorksheetImage
    {
        public WorksheetImage(System.Drawing.Image image) { Image = image; }
        public System.Drawing.Image Image { get; }
        public WorksheetCell TopLeftCornerCell { get; set; }
        public Point TopLeftCornerPosition { get; set; }
        public WorksheetCell BottomRightCornerCell { get; set; }
        public Point BottomRightCornerPosition { get; set; }

        /// <summary>Anchors the picture to the cells that hold the rectangle's corners.</summary>
        public void SetBoundsInTwips(Worksheet sheet, Rect bounds, bool maintainAspectRatio)
        {
            TopLeftCornerCell = CellAt(sheet, bounds.Left, bounds.Top, out var tl);
            TopLeftCornerPosition = tl;
            BottomRightCornerCell = CellAt(sheet, bounds.Right, bounds.Bottom, out var br);
            BottomRightCornerPosition = br;
        }

        private static WorksheetCell CellAt(Worksheet sheet, double x, double y, out Point percent)
        {
            var s = sheet.Sheet;
            int c = 1, r = 1;
            double w, h;
            while (x >= (w = WorksheetCell.ColumnTwips(s.Column(c).Width))) { x -= w; c++; }
            while (y >= (h = s.Row(r).Height * 20)) { y -= h; r++; }
            percent = new Point(x * 100 / w, y * 100 / h);
            return sheet.Rows[r - 1].Cells[c - 1];
        }
    }

    public class WorksheetShapeCollection
    {
        private readonly Worksheet _sheet;
        internal WorksheetShapeCollection(Worksheet sheet) { _sheet = sheet; }

        /// <summary>Writes the picture (as PNG) into the sheet between its two anchor cells.</summary>
        public void Add(WorksheetImage image)
        {
            var png = new MemoryStream();
            image.Image.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            png.Position = 0;
            var picture = _sheet.Sheet.AddPicture(png);
            var tl = image.TopLeftCornerCell ?? _sheet.Rows[0].Cells[0];
            if (image.BottomRightCornerCell == null)
                picture.MoveTo(tl.Cell, Offset(tl, image.TopLeftCornerPosition));
            else
                picture.MoveTo(tl.Cell, Offset(tl, image.TopLeftCornerPosition),
                    image.BottomRightCornerCell.Cell, Offset(image.BottomRightCornerCell, image.BottomRightCornerPosition));
        }

        // Percent of the cell to a pixel offset (twips / 15 = pixels at 96 dpi).
        private static System.Drawing.Point Offset(WorksheetCell cell, Point percent)
        {
            var b = cell.GetBoundsInTwips();
            return new System.Drawing.Point((int)(b.Width * percent.X / 100 / 15), (int)(b.Height * percent.Y / 100 / 15));
        }
    }
}
