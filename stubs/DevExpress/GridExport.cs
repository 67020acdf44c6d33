// Stands in for the DevExpress WinForms control library: the grid's PDF export (with PDFsharp) and XLSX
// export (with DocumentFormat.OpenXml), and the reduction of the RTF page header to plain text.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>What an export writes: header text, column captions/widths and the row cells.</summary>
    internal class ExportTable
    {
        public string Header = "";
        public readonly List<string> Captions = new List<string>();
        public readonly List<int> Widths = new List<int>();
        public readonly List<bool> RightAligned = new List<bool>();
        public readonly List<object[]> Rows = new List<object[]>();
    }

    internal static class GridExport
    {
        private const string FontFamily = "DejaVu Sans";

        public static void WritePdf(string path, ExportTable table, XtraPageSettingsBase page, GridOptionsPrint options)
        {
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new DejaVuFontResolver();
            }
            double[] size = PaperPoints(page.PaperKind);
            double pageWidth = page.Landscape ? size[1] : size[0];
            double pageHeight = page.Landscape ? size[0] : size[1];
            const double margin = 28;
            const double rowHeight = 12;
            // Every cell is drawn in DejaVu Sans at 7 points and the header in bold 9 points. The
            // DevExpress export draws with the grid's own print appearance fonts instead.
            var regular = new XFont(FontFamily, 7);
            var bold = new XFont(FontFamily, 7, XFontStyleEx.Bold);
            var title = new XFont(FontFamily, 9, XFontStyleEx.Bold);
            string[] headerLines = table.Header.Length == 0 ? new string[0] : table.Header.Split('\n');

            double usable = pageWidth - 2 * margin;
            double total = Math.Max(1, table.Widths.Sum());
            // A table wider than the page is always shrunk to fit, even with AutoWidth off. With
            // AutoWidth off, DevExpress keeps the column widths and carries the extra columns over
            // onto further pages.
            double scale = options.AutoWidth || total > usable ? usable / total : 1;
            double[] widths = table.Widths.Select(w => w * scale).ToArray();

            var document = new PdfDocument();
            int next = 0;
            do
            {
                PdfPage pdfPage = document.AddPage();
                pdfPage.Width = XUnit.FromPoint(pageWidth);
                pdfPage.Height = XUnit.FromPoint(pageHeight);
                using (XGraphics g = XGraphics.FromPdfPage(pdfPage))
                {
                    double y = margin;
                    foreach (string line in headerLines)
                    {
                        g.DrawString(line, title, XBrushes.Black, new XRect(margin, y, usable, 13), XStringFormats.CenterLeft);
                        y += 13;
                    }
                    if (headerLines.Length > 0)
                    {
                        y += 6;
                    }
                    DrawRow(g, table.Captions.Cast<object>().ToArray(), widths, table.RightAligned, margin, y, rowHeight, bold, XBrushes.LightGray);
                    y += rowHeight;
                    int onPage = 0;
                    while (next < table.Rows.Count && (y + rowHeight <= pageHeight - margin || onPage == 0))
                    {
                        XBrush back = options.EnableAppearanceOddRow && next % 2 == 1 ? XBrushes.WhiteSmoke : null;
                        DrawRow(g, table.Rows[next], widths, table.RightAligned, margin, y, rowHeight, regular, back);
                        y += rowHeight;
                        next++;
                        onPage++;
                    }
                }
            }
            while (next < table.Rows.Count);
            document.Save(path);
        }

        private static void DrawRow(XGraphics g, object[] cells, double[] widths, List<bool> right, double x, double y,
            double height, XFont font, XBrush back)
        {
            for (int i = 0; i < widths.Length; i++)
            {
                var bounds = new XRect(x, y, widths[i], height);
                if (back != null)
                {
                    g.DrawRectangle(back, bounds);
                }
                g.DrawRectangle(new XPen(XColors.Gray, 0.3), bounds);
                string text = Fit(g, CellText(i < cells.Length ? cells[i] : null), font, widths[i] - 4);
                var inner = new XRect(x + 2, y, Math.Max(0, widths[i] - 4), height);
                // Text that does not fit even shortened is drawn from its start, clipped to the cell.
                bool clipped = g.MeasureString(text, font).Width > inner.Width;
                XGraphicsState state = g.Save();
                g.IntersectClip(inner);
                g.DrawString(text, font, XBrushes.Black, inner, right[i] && !clipped ? XStringFormats.CenterRight : XStringFormats.CenterLeft);
                g.Restore(state);
                x += widths[i];
            }
        }

        private static string CellText(object value)
        {
            return Convert.ToString(value, CultureInfo.CurrentCulture) ?? "";
        }

        /// <summary>The longest start of <paramref name="text"/> (with "…") that fits in <paramref name="width"/>;
        /// when not even one character with "…" fits, the shortest start that fills the width, to be drawn clipped.</summary>
        private static string Fit(XGraphics g, string text, XFont font, double width)
        {
            text = text.Replace('\r', ' ').Replace('\n', ' ');
            if (text.Length == 0 || g.MeasureString(text, font).Width <= width)
            {
                return text;
            }
            int low = 0;
            int high = text.Length;
            while (low < high)
            {
                int mid = (low + high + 1) / 2;
                if (g.MeasureString(text.Substring(0, mid) + "\u2026", font).Width <= width)
                {
                    low = mid;
                }
                else
                {
                    high = mid - 1;
                }
            }
            if (low > 0)
            {
                return text.Substring(0, low) + "\u2026";
            }
            int shown = 1;
            while (shown < text.Length && g.MeasureString(text.Substring(0, shown), font).Width < width)
            {
                shown++;
            }
            return text.Substring(0, shown);
        }

        /// <summary>Portrait width and height in points.</summary>
        private static double[] PaperPoints(PaperKind kind)
        {
            switch (kind)
            {
                case PaperKind.A3: return new double[] { 842, 1191 };
                case PaperKind.A4: return new double[] { 595, 842 };
                case PaperKind.A5: return new double[] { 420, 595 };
                case PaperKind.Legal: return new double[] { 612, 1008 };
                default: return new double[] { 612, 792 };
            }
        }

        public static void WriteXlsx(string path, ExportTable table, XtraPageSettingsBase page)
        {
            using (SpreadsheetDocument document = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new Workbook();
                WorksheetPart sheetPart = workbookPart.AddNewPart<WorksheetPart>();
                var data = new SheetData();
                uint rowIndex = 0;
                if (table.Header.Length > 0)
                {
                    foreach (string line in table.Header.Split('\n'))
                    {
                        data.Append(MakeRow(++rowIndex, new object[] { line }));
                    }
                    rowIndex++;
                }
                data.Append(MakeRow(++rowIndex, table.Captions.Cast<object>().ToArray()));
                foreach (object[] cells in table.Rows)
                {
                    data.Append(MakeRow(++rowIndex, cells));
                }
                var columns = new DocumentFormat.OpenXml.Spreadsheet.Columns();
                for (int i = 0; i < table.Widths.Count; i++)
                {
                    columns.Append(new Column { Min = (uint)(i + 1), Max = (uint)(i + 1), Width = Math.Max(2, table.Widths[i] / 7.0), CustomWidth = true });
                }
                var worksheet = new Worksheet();
                if (table.Widths.Count > 0)
                {
                    worksheet.Append(columns);
                }
                worksheet.Append(data);
                worksheet.Append(new PageMargins { Left = 0.5, Right = 0.5, Top = 0.75, Bottom = 0.75, Header = 0.3, Footer = 0.3 });
                worksheet.Append(new PageSetup
                {
                    Orientation = page.Landscape ? OrientationValues.Landscape : OrientationValues.Portrait,
                    PaperSize = PaperCode(page.PaperKind)
                });
                sheetPart.Worksheet = worksheet;
                workbookPart.Workbook.AppendChild(new Sheets(new Sheet { Id = workbookPart.GetIdOfPart(sheetPart), SheetId = 1, Name = "Sheet1" }));
                workbookPart.Workbook.Save();
            }
        }

        private static Row MakeRow(uint index, object[] cells)
        {
            var row = new Row { RowIndex = index };
            for (int i = 0; i < cells.Length; i++)
            {
                var cell = new Cell { CellReference = ColumnName(i) + index };
                object value = cells[i];
                // DateTime values fall through to text cells here. The DevExpress XLSX export
                // writes them as date cells.
                if (value is IConvertible number && !(value is string) && !(value is bool) && !(value is DateTime) && !(value is char))
                {
                    cell.DataType = CellValues.Number;
                    cell.CellValue = new CellValue(Convert.ToString(number, CultureInfo.InvariantCulture));
                }
                else
                {
                    cell.DataType = CellValues.InlineString;
                    cell.InlineString = new InlineString(new Text(CellText(value)) { Space = SpaceProcessingModeValues.Preserve });
                }
                row.Append(cell);
            }
            return row;
        }

        private static string ColumnName(int index)
        {
            string name = "";
            for (index++; index > 0; index = (index - 1) / 26)
            {
                name = (char)('A' + (index - 1) % 26) + name;
            }
            return name;
        }

        private static uint PaperCode(PaperKind kind)
        {
            switch (kind)
            {
                case PaperKind.A3: return 8;
                case PaperKind.A4: return 9;
                case PaperKind.A5: return 11;
                case PaperKind.Legal: return 5;
                default: return 1;
            }
        }

        private static readonly HashSet<string> SkippedGroups = new HashSet<string>
        {
            "fonttbl", "colortbl", "stylesheet", "info", "pict", "header", "footer", "listtable", "listoverridetable",
            "rsidtbl", "generator", "themedata", "colorschememapping", "latentstyles", "datastore", "xmlnstbl", "object"
        };

        /// <summary>Reduces RTF to its text: control words and skipped groups go, \par becomes a line break.</summary>
        public static string RtfToText(string rtf)
        {
            if (string.IsNullOrEmpty(rtf))
            {
                return "";
            }
            if (!rtf.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal))
            {
                return rtf.Trim();
            }
            var text = new StringBuilder();
            var skipStack = new Stack<bool>();
            bool skip = false;
            Encoding encoding = Encoding.GetEncoding(1252);
            int i = 0;
            while (i < rtf.Length)
            {
                char c = rtf[i++];
                if (c == '{')
                {
                    skipStack.Push(skip);
                }
                else if (c == '}')
                {
                    skip = skipStack.Count > 0 && skipStack.Pop();
                }
                else if (c == '\r' || c == '\n')
                {
                }
                else if (c != '\\')
                {
                    if (!skip)
                    {
                        text.Append(c);
                    }
                }
                else if (i < rtf.Length && (rtf[i] == '\\' || rtf[i] == '{' || rtf[i] == '}'))
                {
                    if (!skip)
                    {
                        text.Append(rtf[i]);
                    }
                    i++;
                }
                else if (i < rtf.Length && rtf[i] == '*')
                {
                    skip = true;
                    i++;
                }
                else if (i + 2 < rtf.Length && rtf[i] == '\'')
                {
                    if (!skip && byte.TryParse(rtf.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out byte b))
                    {
                        text.Append(encoding.GetString(new[] { b }));
                    }
                    i += 3;
                }
                else if (i < rtf.Length && char.IsLetter(rtf[i]))
                {
                    int start = i;
                    while (i < rtf.Length && char.IsLetter(rtf[i]))
                    {
                        i++;
                    }
                    string word = rtf.Substring(start, i - start);
                    int numberStart = i;
                    if (i < rtf.Length && rtf[i] == '-')
                    {
                        i++;
                    }
                    while (i < rtf.Length && char.IsDigit(rtf[i]))
                    {
                        i++;
                    }
                    string number = rtf.Substring(numberStart, i - numberStart);
                    if (i < rtf.Length && rtf[i] == ' ')
                    {
                        i++;
                    }
                    if (word == "ansicpg" && int.TryParse(number, out int codePage))
                    {
                        try
                        {
                            encoding = Encoding.GetEncoding(codePage);
                        }
                        catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException)
                        {
                        }
                    }
                    else if (SkippedGroups.Contains(word))
                    {
                        skip = true;
                    }
                    else if (!skip && (word == "par" || word == "line" || word == "row"))
                    {
                        text.Append('\n');
                    }
                    else if (!skip && (word == "tab" || word == "cell"))
                    {
                        text.Append('\t');
                    }
                    else if (word == "u" && int.TryParse(number, out int code))
                    {
                        if (!skip)
                        {
                            text.Append((char)(code < 0 ? code + 65536 : code));
                        }
                        if (i < rtf.Length && rtf[i] == '?')
                        {
                            i++;
                        }
                        else if (i + 3 < rtf.Length && rtf[i] == '\\' && rtf[i + 1] == '\'')
                        {
                            i += 4;
                        }
                    }
                }
                else
                {
                    if (!skip && i < rtf.Length && rtf[i] == '~')
                    {
                        text.Append(' ');
                    }
                    i++;
                }
            }
            var lines = text.ToString().Split('\n').Select(l => l.Trim()).ToList();
            return string.Join("\n", lines.Where(l => l.Length > 0));
        }

        /// <summary>Gives PDFsharp the DejaVu Sans faces for every family name.</summary>
        private class DejaVuFontResolver : IFontResolver
        {
            private const string Folder = "/usr/share/fonts/truetype/dejavu/";

            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
            {
                return new FontResolverInfo(bold ? "DejaVuSans-Bold" : "DejaVuSans", false, italic);
            }

            public byte[] GetFont(string faceName)
            {
                return File.ReadAllBytes(Path.Combine(Folder, faceName + ".ttf"));
            }
        }
    }
}
