/*
 * Runs one screen behaviour per test on a freshly opened AccountSummary: the inspect and change
 * menu items for saved slips, the PDF receipt, the PDF and Excel exports, keyboard handlers,
 * editor validation, read-only cells and cell drawing. Event handlers are mostly called by name
 * through H.Call with event arguments built here, not through real input. The receipt test puts a
 * recording xdg-open first on PATH to catch the file handed to the opener. The exports are read
 * back with pdftotext and the OpenXml reader.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Utility;
using fenmeLia;
using fenmeLia.Models;
using Xunit;
using H = FormHarness;

/// <summary>Inspect/change a saved slip, the bank receipt, export, grid keys and edits.</summary>
public class SlipReceiptExportGridTests
{
    static GridView View(AccountSummary form) => H.Get<GridView>(form, "gridView");

    /// <summary>
    /// Searches the data rows for the id; First throws when it is not listed.
    /// </summary>
    static int Handle(GridView view, string id) =>
        Enumerable.Range(0, view.DataRowCount).First(h => ((NetsisAccountSummaryData)view.GetRow(h)).UniqueId == id);

    static NetsisAccountSummaryData Row(GridView view, int handle) => (NetsisAccountSummaryData)view.GetRow(handle);

    [Fact]
    public void SavedSlip_InspectAndChange_OpenTheHostSlipOfTheRowsVoucher()
    {
        var form = H.Open();
        var view = View(form);
        // Both handles are taken before saving and used again after it.
        int saved = Handle(view, "TX1019"), unsaved = Handle(view, "TX1001");
        view.SelectRow(saved);
        // Yes answers the save confirmation and OK the completion message.
        H.AnswerMessage(DialogResult.Yes);
        H.AnswerMessage(DialogResult.OK);
        H.Click(form, "SaveButton_Click");
        string fiche = Row(view, saved).ErpFicheNo;
        Assert.NotEmpty(fiche);

        var menu = H.Get<ContextMenuStrip>(form, "contextMenuStrip1");
        var inspect = H.Get<ToolStripMenuItem>(form, "fisInceleToolStripMenuItem");
        var change = H.Get<ToolStripMenuItem>(form, "fisDegistirToolStripMenuItem");
        view.FocusedRowHandle = unsaved;
        // Opening the menu on a row without a fiche disables both items; on the saved row both are
        // enabled.
        H.Call(form, "contextMenuStrip1_Opening", menu, new CancelEventArgs());
        Assert.False(inspect.Enabled || change.Enabled);
        view.FocusedRowHandle = saved;
        H.Call(form, "contextMenuStrip1_Opening", menu, new CancelEventArgs());
        Assert.True(inspect.Enabled && change.Enabled);

        inspect.PerformClick();
        change.PerformClick();
        var slips = Application.OpenForms.Cast<Form>().Where(f => f.Text.StartsWith("Host slip")).ToList();
        // Each item opens a host slip window titled with the voucher type and fiche number, one in
        // view mode and one in edit mode.
        Assert.Equal(new[] { $"Host slip Havale/EFT Fişi {fiche} (view)", $"Host slip Havale/EFT Fişi {fiche} (edit)" }, slips.Select(f => f.Text));
        slips.ForEach(f => f.Close());
        form.Close();
    }

    [Fact]
    public void Receipt_YapiKrediRow_PdfWrittenToTheTempFolderAndOpened()
    {
        string file = Path.GetTempPath() + "welriDor/Dekont-TX1019.pdf";
        // File.Delete does not throw for a missing file, and deleting first means the text read
        // below comes from this run's receipt.
        File.Delete(file);
        // A recording xdg-open on PATH stands for the desktop's opener: it writes down the file handed to it.
        string bin = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "opener-" + Guid.NewGuid().ToString("N"))).FullName;
        string opened = Path.Combine(bin, "opened");
        // The script writes to a temporary file and then moves it, so the polling loop never reads
        // a half-written path.
        File.WriteAllText(Path.Combine(bin, "xdg-open"), $"#!/bin/sh\necho \"$1\" > \"{opened}.tmp\" && mv \"{opened}.tmp\" \"{opened}\"\n");
        Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
        string path = Environment.GetEnvironmentVariable("PATH");
        var form = H.Open();
        var view = View(form);
        view.FocusedRowHandle = Handle(view, "TX1019");
        // PATH is changed only after the form opens and is restored in finally, so later tests see
        // the original value.
        Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
        try
        {
            H.Click(form, "ViewDekontPdfMenuItem_Click");
            // Polls at most 50 times, 100 ms apart, about 5 seconds, for the opener to run.
            for (int i = 0; i < 50 && !File.Exists(opened); i++)
                System.Threading.Thread.Sleep(100);
        }
        finally
        {
            Environment.SetEnvironmentVariable("PATH", path);
        }
        Assert.Contains("İşlem no: TX1019", PdfLines(file));
        Assert.Equal(file, File.ReadAllText(opened).Trim());
        Directory.Delete(bin, true);
        form.Close();
    }

    [Fact]
    public void Receipt_BankWithoutReceipts_GetsTheMessage()
    {
        var form = H.Open("103");
        // OK closes the message that this bank gives no PDF receipts.
        H.AnswerMessage(DialogResult.OK);
        H.Click(form, "ViewDekontPdfMenuItem_Click");
        Assert.Equal("Seçtiğiniz banka pdf olarak dekont vermemektedir.", H.Messages.Last());
        form.Close();
    }

    [Fact]
    public void Receipt_EmptyIdmToken_RefreshesTheDashboardAndCloses()
    {
        bool refreshed = false;
        var form = H.Open(refreshDashboard: () => refreshed = true);
        // With an empty token, the click calls the dashboard refresh callback and disposes the
        // form.
        H.Get<AccountInformation>(form, "_accountInfo").IdmToken = "";
        H.Click(form, "ViewDekontPdfMenuItem_Click");
        Assert.True(refreshed && form.IsDisposed);
    }

    [Fact]
    public void Export_PdfAndExcel_ShownRowsPrintableColumnsAndThePeriodOfEachListing()
    {
        var form = H.Open();
        var view = View(form);
        var dtStart = H.Get<DateEdit>(form, "dtStart");
        var dtEnd = H.Get<DateEdit>(form, "dtEnd");
        // Header, period, captions, then one line per shown row.
        string[] pdf = PdfLines(Export(form, "SaveAsPdfButton_Click", "pdf"));
        Assert.Equal(new[] { "Hesap Özeti", dtStart.Text + " - " + dtEnd.Text }, pdf.Take(2));
        // The PDF has a title line, a period line and a caption line, then one line per row, so it
        // has 3 + DataRowCount lines.
        Assert.Equal(3 + view.DataRowCount, pdf.Length);

        // Moving the start day and listing again leaves 5 rows, and the export must show the new
        // period.
        dtStart.DateTime = new DateTime(2026, 12, 1);
        H.Click(form, "GetDataButton_Click");
        string period = dtStart.Text + " - " + dtEnd.Text;
        string[][] xlsx;
        using (var doc = SpreadsheetDocument.Open(Export(form, "SaveAsExcel_Click", "xlsx"), false))
            xlsx = doc.WorkbookPart.WorksheetParts.First().Worksheet.Descendants<DocumentFormat.OpenXml.Spreadsheet.Row>()
                .Select(r => r.Elements<Cell>().Select(c => c.InnerText).ToArray()).ToArray();
        Assert.Equal(5, view.DataRowCount);
        Assert.Equal(period, xlsx[1][0]);
        string[] captions = xlsx[2];
        // These grid columns are left out of the export captions.
        Assert.Empty(captions.Intersect(new[] { "Receiver Account Iban", "Erp Bank Code", "Erp Customer Code", "Fiche Type", "Status" }));
        int description = Array.IndexOf(captions, "Description");
        // The Description column, found by its caption, lists the rows in grid order.
        Assert.Equal(Enumerable.Range(0, view.DataRowCount).Select(h => Row(view, h).Description), xlsx.Skip(3).Select(r => r[description]));

        // A PDF after the Excel export has the columns of the first one again, and the new period.
        string[] again = PdfLines(Export(form, "SaveAsPdfButton_Click", "pdf"));
        // The caption line matches the first PDF's, so the Excel export leaves no column changes
        // behind for later exports.
        Assert.Equal(new[] { "Hesap Özeti", period, pdf[2] }, again.Take(3));
        Assert.Equal(3 + 5, again.Length);
        form.Close();
    }

    static string Export(AccountSummary form, string handler, string extension)
    {
        // A fixed file name in the temp folder; AnswerFile queues it as the answer to the save
        // dialog.
        string file = Path.Combine(Path.GetTempPath(), "fenmeLia-export." + extension);
        File.Delete(file); // else the dialog asks whether to overwrite it
        H.AnswerFile(file);
        H.Click(form, handler);
        return file;
    }

    static string[] PdfLines(string file)
    {
        // -layout keeps each row on one line, "-" sends the text to standard output, and UTF-8
        // keeps the Turkish letters.
        var start = new ProcessStartInfo("pdftotext", "-layout \"" + file + "\" -") { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
        using (var process = Process.Start(start))
        {
            string text = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            // Lines are trimmed, runs of whitespace become one space, and blank lines are dropped,
            // so lines compare as plain single-spaced text.
            return text.Split('\n').Select(l => Regex.Replace(l.Trim(), @"\s+", " ")).Where(l => l.Length > 0).ToArray();
        }
    }

    [Fact]
    public void CtrlC_CopiesTheFocusedCell_AnEmptyOneAsASpace()
    {
        var form = H.Open();
        var view = View(form);
        view.FocusedRowHandle = Handle(view, "TX1019");
        // An empty cell is copied as a single space, so the clipboard is never set to an empty
        // string.
        foreach (var (field, copied) in new[] { ("Description", "Müşteri tahsilatı"), ("ErpFicheNo", " ") })
        {
            view.FocusedColumn = view.Columns[field];
            var key = new KeyEventArgs(Keys.Control | Keys.C);
            H.Call(form, "gridView1KeyDown", view, key);
            Assert.True(key.Handled);
            Assert.Equal(copied, Clipboard.GetText());
        }
        form.Close();
    }

    [Fact]
    public void F9_OpensTheMenuAtTheFocusedCell()
    {
        var form = H.Open();
        var view = View(form);
        view.FocusedRowHandle = 0;
        // The cell's bounds are read before the key press; the menu must open at that cell's
        // bottom-right corner in screen coordinates.
        Rectangle cell = view.GetViewInfo().GetGridCellInfo(0, view.FocusedColumn).Bounds;
        H.Call(form, "AccountSummary_KeyUp", form, new KeyEventArgs(Keys.F9));
        var menu = H.Get<ContextMenuStrip>(form, "contextMenuStrip1");
        Assert.True(menu.Visible);
        Assert.Equal(form.grdAccountSummary.PointToScreen(new Point(cell.Right, cell.Bottom)), menu.Bounds.Location);
        menu.Close();
        form.Close();
    }

    /// <summary>
    /// The decimal comma is used. 1,12345 fails on its fifth decimal, 0 and -5 fail as not above 0,
    /// 100 fails as not below 100, and a non-number fails. Other columns, such as DekontNo, take
    /// any text.
    /// </summary>
    [Theory]
    [InlineData("CurrencyRate", "12,5", true)]
    [InlineData("CurrencyRate", "99,9999", true)]
    [InlineData("OppositeCurrAmount", "0,0001", true)]
    [InlineData("OppositeCurrAmount", "1,12345", false)]
    [InlineData("CurrencyRate", "0", false)]
    [InlineData("CurrencyRate", "-5", false)]
    [InlineData("OppositeCurrAmount", "100", false)]
    [InlineData("OppositeCurrAmount", "abc", false)]
    [InlineData("DekontNo", "abc", true)]
    public void Editor_RateAndOppositeAmount_TakeNumbersAbove0Below100WithAtMost4Decimals(string field, string text, bool valid)
    {
        var form = H.Open();
        var view = View(form);
        view.FocusedColumn = view.Columns[field];
        var e = new BaseContainerValidateEditorEventArgs(text);
        H.Call(form, "gridView_ValidatingEditor", view, e);
        Assert.Equal(valid, e.Valid);
        form.Close();
    }

    /// <summary>
    /// Cancel set to true means the cell is read-only. DekontNo, for example, is editable on Ready
    /// rows of types 1, 3 and 6 and on a Missing row, but read-only on Saved or NonTransferable
    /// rows and on Ready rows of types 4 and 7.
    /// </summary>
    [Theory]
    [InlineData("DekontNo", DataStatus.Ready, 1, "TL", "TL", 0, 0, false)]
    [InlineData("DekontNo", DataStatus.Saved, 1, "TL", "TL", 0, 0, true)]
    [InlineData("DekontNo", DataStatus.NonTransferable, 2, "TL", "TL", 0, 0, true)]
    [InlineData("DekontNo", DataStatus.Missing, 3, "TL", "TL", 0, 0, false)]
    [InlineData("DekontNo", DataStatus.Ready, 6, "TL", "TL", 0, 0, false)]
    [InlineData("DekontNo", DataStatus.Ready, 4, "TL", "TL", 0, 0, true)]
    [InlineData("DekontNo", DataStatus.Ready, 7, "TL", "TL", 0, 0, true)]
    [InlineData("OppositeCurrAmount", DataStatus.Ready, 1, "TL", "USD", 1, 0, false)]
    [InlineData("OppositeCurrAmount", DataStatus.Ready, 2, "USD", "TL", 0, 34.8, true)]
    [InlineData("OppositeCurrAmount", DataStatus.Ready, 1, "USD", "USD", 1, 34.8, true)]
    [InlineData("OppositeCurrAmount", DataStatus.Ready, 3, "TL", "USD", 1, 0, true)]
    [InlineData("CurrencyRate", DataStatus.Ready, 1, "USD", "TL", 0, 34.8, false)]
    [InlineData("CurrencyRate", DataStatus.Ready, 1, "USD", "TL", 0, 0, true)]
    [InlineData("CurrencyRate", DataStatus.Ready, 1, "TL", "USD", 1, 1, true)]
    public void ShowingEditor_CellsReadOnlyByStatusTypeAndCurrency(string field, DataStatus status, int type, string currency, string opposite, int oppositeType, double rate, bool readOnly)
    {
        // Row 0's fields are overwritten in memory only; the form is closed at the end, so no
        // other test sees them.
        var form = H.Open();
        var view = View(form);
        var row = Row(view, 0);
        row.Status = EnumHelper.GetDescription(status);
        row.VoucherType = type;
        row.Currency = currency;
        row.OppositeCurr = opposite;
        row.OppositeCurrType = oppositeType;
        row.CurrencyRate = rate;
        view.FocusedRowHandle = 0;
        view.FocusedColumn = view.Columns[field];
        var e = new CancelEventArgs();
        H.Call(form, "GridView_ShowingEditor", view, e);
        Assert.Equal(readOnly, e.Cancel);
        form.Close();
    }

    [Theory]
    [InlineData(DataStatus.Missing, "Gray", true, false)]
    [InlineData(DataStatus.Invalid, "Red", false, true)]
    [InlineData(DataStatus.Duplicate, "Gray", true, false)]
    [InlineData(DataStatus.Ready, "0", false, false)]
    public void CustomDrawCell_StatusColours(DataStatus status, string colour, bool italic, bool framed)
    {
        var form = H.Open();
        var view = View(form);
        int handle = Handle(view, "TX1021"); // MissingField "ErpBankCode,ProjectCode,..."
        view.SelectRow(handle);
        Row(view, handle).Status = EnumHelper.GetDescription(status);
        // GraphicsCache is built over an 80×20 bitmap through a non-public constructor found by
        // reflection. Its rectangles list shows whether a frame was drawn.
        var cache = (GraphicsCache)Activator.CreateInstance(typeof(GraphicsCache), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { Graphics.FromImage(new Bitmap(80, 20)) }, null);
        var e = new RowCellCustomDrawEventArgs(handle, view.Columns["ErpBankCode"], new Rectangle(0, 0, 80, 20), cache);
        H.Call(form, "GridView_CustomDrawCell", view, e);
        Assert.Equal(colour, e.Appearance.ForeColor.Name);
        Assert.Equal(italic, e.Appearance.Font?.Italic ?? false);
        Assert.Equal(framed, H.Get<System.Collections.IList>(cache, "rectangles").Count == 1);
        // Drawing a Missing row removes it from the selection; rows with the other statuses stay
        // selected.
        Assert.Equal(status != DataStatus.Missing, view.GetSelectedRows().Contains(handle));
        form.Close();
    }
}
