/*
 * Handles the account summary grid's context menu, keyboard, drawing and export events. The
 * set-all handlers ask a lookup for one code and write it into every selected row whose
 * VoucherType fits, recomputing the opposite-currency cells where a customer or bank code changes,
 * and then show one confirmation. The receipt viewer fetches PDF bytes for the focused row from a
 * cloud service, merges them into one file in a temp folder and opens it. The PDF and Excel
 * exports share the saved RTF page header in _rtfPageHeader and the columns' Printable flags. The
 * Excel export clears some of those flags and the PDF export sets them again, so each export
 * depends on what the other left on the view.
 */
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using eLogoBanking.Common;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Services;
using eLogoBanking.Common.Utility;
using fenmeLia.Models;
using fenmeLia.Process;
using NAF.Plugin.UI;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;

namespace fenmeLia
{
    public partial class AccountSummary : LogoBaseForm
    {
        /// <summary>
        /// Writes the looked-up customer code into each selected remittal/EFT row, then fills that
        /// row's opposite-currency cells and its plasiyer code. Rows of other voucher types are
        /// skipped. The confirmation is shown after the loop even when no selected row matched.
        /// </summary>
        private void setAllCustomerCodeMenuItem_Click(object sender, EventArgs e)
        {
            // An empty or null result leaves every row untouched and shows no message.
            var erpCustomerCode = ProcessHelper.GetErpCustomerCodeFromLookUp();

            if (!string.IsNullOrEmpty(erpCustomerCode))
            {
                foreach (int rowHandle in gridView.GetSelectedRows())
                {
                    // Convert.ToInt32 accepts whatever numeric type the cell holds, and a null
                    // cell gives 0.
                    var voucherType = Convert.ToInt32(gridView.GetRowCellValue(rowHandle, "VoucherType"));
                    var selectedRow = (NetsisAccountSummaryData)gridView.GetRow(rowHandle);

                    if (voucherType == ((int)TransactionVoucherType.RemittalOrEft))
                    {
                        // Only remittal/EFT rows take a customer code. Setting it clears the bank code,
                        // just as SetAllBankCode clears the customer code, so a row holds one or
                        // the other.
                        gridView.SetRowCellValue(rowHandle, "ErpCustomerCode", erpCustomerCode);
                        gridView.SetRowCellValue(rowHandle, "CustomerCodeManual", true);
                        gridView.SetRowCellValue(rowHandle, "ErpBankCode", "");
                        gridView.SetRowCellValue(rowHandle, "PlasiyerCode", String.Empty);

                        // The opposite-currency values are computed from the row after its codes
                        // were changed above. If the form was disposed during that call, the
                        // handler returns at once, so later rows keep their old values and no
                        // message appears.
                        var currencyValues = GetCurrencyValuesFromRow(selectedRow);
                        if (IsDisposed) return;
                        gridView.SetRowCellValue(rowHandle, "ErpCustomerCode", erpCustomerCode);
                        gridView.SetRowCellValue(rowHandle, "OppositeCurrType", currencyValues.OppositeCurrencyType);
                        gridView.SetRowCellValue(rowHandle, "OppositeCurr", currencyValues.OppositeCurrencyName);
                        gridView.SetRowCellValue(rowHandle, "OppositeCurrAmount", currencyValues.OppositeCurrencyAmount);
                        gridView.SetRowCellValue(rowHandle, "OppositeCurrencyCanChange", currencyValues.OppositeCurrencyCanChange);

                        // The firm-wide flag is used only when the slip-settings branch below is
                        // not taken.
                        var isEftPlasiyerCode = _firmSettings.NotificationSettings.IsEftPlasiyerCode;
                        // The row's own slip settings are used when three conditions hold: the
                        // plasiyer column is shown, the cell is empty and settings exist. The
                        // settings then either look the code up from the chosen customer or supply
                        // a fixed code. If any of the three conditions fails, the firm flag
                        // chooses between a lookup from the customer and an empty code.
                        if (colPlasiyerCode.Visible && string.IsNullOrEmpty(gridView.GetRowCellValue(rowHandle, "PlasiyerCode").ToString()) && selectedRow.TransactionSlipSettings != null)
                        {
                            if (selectedRow.TransactionSlipSettings.IsPlasiyerCodeFromCurrentAccount)
                            {
                                gridView.SetRowCellValue(rowHandle, "PlasiyerCode", ProcessHelper.GetPlasiyerCodeFromCurrentAccount(erpCustomerCode));
                            }
                            else
                            {
                                gridView.SetRowCellValue(rowHandle, "PlasiyerCode", selectedRow.TransactionSlipSettings.PlasiyerCode);
                            }
                        }
                        else
                        {
                            if (isEftPlasiyerCode)
                            {
                                gridView.SetRowCellValue(rowHandle, "PlasiyerCode", ProcessHelper.GetPlasiyerCodeFromCurrentAccount(erpCustomerCode));
                            }
                            else
                            {
                                gridView.SetRowCellValue(rowHandle, "PlasiyerCode", "");
                            }
                        }
                    }
                }

                InfoMessage.Show("Seçilen kayıtlar için tanımlama işlemi yapılmıştır.");
            }
        }
        /// <summary>
        /// Writes the looked-up project code into every selected row except check and bill rows. An
        /// empty lookup result does nothing. Otherwise the confirmation follows the loop whether or
        /// not a row was changed.
        /// </summary>
        private void setAllProjectCodeMenuItem_Click(object sender, EventArgs e)
        {
            var erpProjectCode = ProcessHelper.GetProjectCodeFromLookUp();

            if (!string.IsNullOrEmpty(erpProjectCode))
            {
                foreach (int rowHandle in gridView.GetSelectedRows())
                {
                    var voucherType = Convert.ToInt32(gridView.GetRowCellValue(rowHandle, "VoucherType"));

                    if (voucherType != (int)TransactionVoucherType.CheckTransaction && voucherType != (int)TransactionVoucherType.BillTransaction)
                    {
                        gridView.SetRowCellValue(rowHandle, "ProjectCode", erpProjectCode);
                    }

                }

                InfoMessage.Show("Seçilen kayıtlar için tanımlama işlemi yapılmıştır.");
            }
        }
        /// <summary>
        /// Assigns a bank code to the selected remittal/EFT rows through SetAllBankCode. An empty
        /// lookup result changes nothing.
        /// </summary>
        private void setAllBankCodeForHavaleEftMenuItem_Click(object sender, EventArgs e)
        {
            var selectedRow = (NetsisAccountSummaryData)gridView.GetFocusedRow();
            // The lookup is filtered by the focused row's NetHesCode, but the chosen code is
            // written to every selected remittal/EFT row.
            var erpBankCode = ProcessHelper.GetErpBankCodeFromLookUp(selectedRow.NetHesCode, (int)TransactionVoucherType.RemittalOrEft);

            if (!string.IsNullOrEmpty(erpBankCode))
            {
                SetAllBankCode(erpBankCode, TransactionVoucherType.RemittalOrEft);
            }
        }
        private void setAllBankCodeForVirmanMenuItem_Click(object sender, EventArgs e)
        {
            var selectedRow = (NetsisAccountSummaryData)gridView.GetFocusedRow();
            var erpBankCode = ProcessHelper.GetErpBankCodeFromLookUp(selectedRow.NetHesCode, (int)TransactionVoucherType.Virement);

            if (!string.IsNullOrEmpty(erpBankCode))
            {
                SetAllBankCode(erpBankCode, TransactionVoucherType.Virement);
            }
        }

        /// <summary>
        /// Writes erpBankCode into each selected row whose VoucherType equals
        /// transactionVoucherType, flags it as a manual bank code, clears the customer code and
        /// recomputes the opposite-currency cells from the updated row. Example: three rows are
        /// selected with types RemittalOrEft, Virement and RemittalOrEft. A call for RemittalOrEft
        /// changes the first and third rows only.
        /// </summary>
        private void SetAllBankCode(string erpBankCode, TransactionVoucherType transactionVoucherType)
        {
            foreach (int rowHandle in gridView.GetSelectedRows())
            {
                var voucherType = Convert.ToInt32(gridView.GetRowCellValue(rowHandle, "VoucherType"));
                if (voucherType == ((int)transactionVoucherType))
                {
                    gridView.SetRowCellValue(rowHandle, "ErpBankCode", erpBankCode);
                    gridView.SetRowCellValue(rowHandle, "BankCodeManual", true);
                    gridView.SetRowCellValue(rowHandle, "ErpCustomerCode", "");

                    var selectedRow = (NetsisAccountSummaryData)gridView.GetRow(rowHandle);
                    var currencyValues = GetCurrencyValuesFromRow(selectedRow);
                    // A disposed form stops the whole loop and skips the confirmation.
                    if (IsDisposed) return;
                    gridView.SetRowCellValue(rowHandle, "OppositeCurrType", currencyValues.OppositeCurrencyType);
                    gridView.SetRowCellValue(rowHandle, "OppositeCurr", currencyValues.OppositeCurrencyName);
                    gridView.SetRowCellValue(rowHandle, "OppositeCurrAmount", currencyValues.OppositeCurrencyAmount);
                    gridView.SetRowCellValue(rowHandle, "OppositeCurrencyCanChange", currencyValues.OppositeCurrencyCanChange);
                }
            }

            // Shown once after the loop, even when no selected row had the given type.
            InfoMessage.Show("Seçilen kayıtlar için tanımlama işlemi yapılmıştır.");
        }
        private void setAllAccountingCodeMenuItem_Click(object sender, EventArgs e)
        {
            var accountingCode = ProcessHelper.GetErpAccountingCodeFromLookUp();
            if (!string.IsNullOrEmpty(accountingCode))
            {
                foreach (int rowHandle in gridView.GetSelectedRows())
                {
                    // The direct cast unboxes the cell, so the cell must hold an int. The other
                    // handlers use Convert.ToInt32 instead.
                    var voucherType = (int)gridView.GetRowCellValue(rowHandle, "VoucherType");
                    // Only bank transaction, credit card slip and per diem rows take an accounting code; other
                    // selected rows are left unchanged.
                    if (voucherType == (int)TransactionVoucherType.BankTransaction || voucherType == (int)TransactionVoucherType.CreditCardSlip || voucherType == (int)TransactionVoucherType.PerDiem)
                    {
                        gridView.SetRowCellValue(rowHandle, "AccountingCode", accountingCode);
                    }
                }

                InfoMessage.Show("Seçilen kayıtlar için tanımlama işlemi yapılmıştır.");
            }
        }
        /// <summary>
        /// Fetches the bank receipt PDF for the focused row, merges the returned documents into one
        /// file under the temp folder and opens it with the system viewer. Only KuveytTurk,
        /// YapiKredi and Emlak accounts get that far; other banks get a message.
        /// </summary>
        private void ViewDekontPdfMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var focusedRow = (NetsisAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);

                // AccountBankCode must parse as an EhoBanks member. Any other value throws, and
                // the catch below logs it and tells the user.
                var bank = (EhoBanks)Enum.Parse(typeof(EhoBanks), focusedRow.AccountBankCode);
                if (bank != EhoBanks.KuveytTurk && bank != EhoBanks.YapiKredi && bank != EhoBanks.Emlak)
                {
                    InfoMessage.Show("Seçtiğiniz banka pdf olarak dekont vermemektedir.");
                    return;
                }

                string referenceNumber = string.Empty;

                // Only the three banks above reach this switch. KuveytTurk and YapiKredi are
                // queried by the row's UniqueId, and Emlak by its BankDekontNo.
                switch (bank)
                {
                    case EhoBanks.KuveytTurk:
                    case EhoBanks.YapiKredi:
                        referenceNumber = focusedRow.UniqueId;
                        break;

                    case EhoBanks.Emlak:
                        referenceNumber = focusedRow.BankDekontNo;
                        break;

                    default:
                        referenceNumber = focusedRow.UniqueId;
                        break;
                }

                var req = new TransactionDocumentPdfRequest
                {
                    AccountId = focusedRow.AccountId,
                    DocumentNumber = referenceNumber,
                    IdmToken = _accountInfo.IdmToken,
                    TenantId = _accountInfo.TenantId,
                    BankId = focusedRow.AccountBankId
                };
                // Result blocks the UI thread until the service answers. A fault in the task is
                // thrown here as an AggregateException and handled by the catch below.
                var pdfResponse = FintechEhoCloudService.GetTransactionDocumentPdf(req).Result;

                // An IdmError response shows no message. Instead the dashboard is refreshed and
                // this form closes.
                if (pdfResponse.ErrorMessage == "IdmError")
                {
                    _refreshDashboard();
                    Close();
                    return;
                }

                if (!string.IsNullOrEmpty(pdfResponse?.ErrorMessage))
                {
                    InfoMessage.Show("Dekont görüntüleme sağlanamamaktadır. Hata: " + pdfResponse.ErrorMessage);
                    return;
                }

                // ByteData holds one byte array per PDF document. A null or empty outer array
                // means there is nothing to show.
                if (pdfResponse?.Response?.ByteData == null || pdfResponse?.Response?.ByteData?.Length == 0)
                {
                    InfoMessage.Show("Dekont görüntüleme sağlanamamaktadır. Lütfen daha sonra tekrar deneyiniz.");
                    return;
                }

                // GetTempPath ends with a directory separator, so the folder is a direct child of
                // the user's temp directory.
                var folder = Path.GetTempPath() + "welriDor";
                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);

                // Each call also prunes the folder: any file whose creation time is more than ten
                // days before now is deleted. Example: a file created eleven days ago is removed,
                // and one created nine days ago stays.
                var files = Directory.GetFiles(folder);
                foreach (var file in files)
                {
                    FileInfo fileInfo = new FileInfo(file);
                    if (fileInfo.CreationTime < DateTime.Now.AddDays(-10)) fileInfo.Delete();
                }

                // The name comes from UniqueId with dots and spaces turned into hyphens, so "AB.12
                // 3" gives Dekont-AB-12-3.pdf. Viewing the same row again writes to the same path.
                var filepath = folder + "/Dekont-" + focusedRow.UniqueId.Replace(".", "-").Replace(" ", "-") + ".pdf";
                
                // Every page of every returned document is appended in order, so several receipts
                // end up in one PDF.
                PdfDocument pdfDocs = new PdfDocument();
                for (int i = 0; i < pdfResponse.Response.ByteData.Length; i++)
                {
                    using (MemoryStream stream = new MemoryStream(pdfResponse.Response.ByteData[i]))
                    {
                        // PdfSharp adds pages to another document only from a source opened in
                        // Import mode.
                        PdfDocument pdfReaderSrc = PdfReader.Open(stream, PdfDocumentOpenMode.Import);
                        foreach (var page in pdfReaderSrc.Pages)
                        {
                            pdfDocs.AddPage(page);
                        }
                    }
                }
                
                pdfDocs.Save(filepath);
                // On Unix the file is handed to xdg-open, the desktop's opener; elsewhere
                // UseShellExecute opens it with the PDF viewer registered in Windows.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    System.Diagnostics.Process.Start(new ProcessStartInfo("xdg-open", "\"" + filepath + "\"") { UseShellExecute = false });
                else
                    System.Diagnostics.Process.Start(new ProcessStartInfo { FileName = filepath, UseShellExecute = true });
            }
            catch (Exception ex)
            {
                // Every failure here, including a bad bank code and a service error, is logged as
                // an error and the user is told.
                ProcessHelper.Log.Write(ex.Message, LogStatus.Error, nameof(ViewDekontPdfMenuItem_Click));
                InfoMessage.Show("Dekont görüntüleme sağlanamamaktadır. Lütfen daha sonra tekrar deneyiniz.");
            }
        }
        /// <summary>
        /// Each slip-type handler passes a fixed voucher type to ChangeSlipType. This button and
        /// RemittalOrEftSlipMenuItem_Click both choose RemittalOrEft.
        /// </summary>
        private void ChangeSlipTypeButton_Click(object sender, EventArgs e)
        {
            ChangeSlipType(TransactionVoucherType.RemittalOrEft);
        }
        private void VirementSlipMenuItem_Click(object sender, EventArgs e)
        {
            ChangeSlipType(TransactionVoucherType.Virement);
        }
        private void CreditCardSlipMenuItem_Click(object sender, EventArgs e)
        {
            ChangeSlipType(TransactionVoucherType.CreditCardSlip);
        }
        private void RemittalOrEftSlipMenuItem_Click(object sender, EventArgs e)
        {
            ChangeSlipType(TransactionVoucherType.RemittalOrEft);
        }
        private void BankSlipMenuItem_Click(object sender, EventArgs e)
        {
            ChangeSlipType(TransactionVoucherType.BankTransaction);
        }
        private void CheckSlipMenuItem_Click(object sender, EventArgs e)
        {
            ChangeSlipType(TransactionVoucherType.CheckTransaction);
        }
        private void BillSlipMenuItem_Click(object sender, EventArgs e)
        {
            ChangeSlipType(TransactionVoucherType.BillTransaction);
        }
        private void SafeDepositSlipMenuItem_Click(object sender, EventArgs e)
        {
            ChangeSlipType(TransactionVoucherType.SafeDeposit);
        }
        /// <summary>
        /// ChangeSlipType returns an awaitable. Only this handler awaits it, so an exception from
        /// it is rethrown here on the UI context. The other handlers do not wait for the task.
        /// </summary>
        private async void PerDiemSlipMenuItem_Click(object sender, EventArgs e)
        {
            await ChangeSlipType(TransactionVoucherType.PerDiem);
        }
        /// <summary>
        /// Exports the grid to the chosen PDF file, with the period texts in the page header and
        /// the check box selector column included. A cancelled dialog or a blank name does nothing.
        /// An export failure is only logged, and the user sees no message.
        /// </summary>
        private void SaveAsPdfButton_Click(object sender, EventArgs e)
        {
            SaveFileDialog savedialog = new SaveFileDialog();
            savedialog.DefaultExt = "pdf";
            savedialog.Filter = "Pdf files (*.pdf)|*.pdf";
            DialogResult result = savedialog.ShowDialog();
            if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(savedialog.FileName))
            {
                ProcessHelper.Log.Write("Exporting as pdf...", LogStatus.Information, nameof(SaveAsPdfButton_Click));
                // This and the settings below stay on the view after the export, so they also
                // apply to later prints and exports.
                gridView.OptionsSelection.ShowCheckBoxSelectorInPrintExport = DevExpress.Utils.DefaultBoolean.True;
                // The page header must contain the literal tokens dtStart and dtEnd for the period
                // dates to show up in it. The tokens are kept so every export shows the current period.
                _rtfPageHeader = _rtfPageHeader ?? gridView.OptionsPrint.RtfPageHeader;
                // Example: a saved header containing "dtStart - dtEnd", with dtStart.Text X and
                // dtEnd.Text Y, gives an export header of "X - Y". The saved copy in
                // _rtfPageHeader is not changed here once it is set.
                gridView.OptionsPrint.RtfPageHeader = _rtfPageHeader.Replace("dtStart", dtStart.Text).Replace("dtEnd", dtEnd.Text);
                gridView.OptionsPrint.EnableAppearanceOddRow = true;
                // AutoWidth fits the columns to the page width. The Excel export leaves it as it
                // is.
                gridView.OptionsPrint.AutoWidth = true;
                // These Printable flags stay on the view after export. The Excel export turns some
                // of them off; each one it turns off is switched back here.
                gridView.Columns["CurrencyRate"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;
                gridView.Columns["ErpCreditCardNo"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;
                gridView.Columns["ErpCheckBillNo"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;
                gridView.Columns["AccountingCode"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;
                gridView.Columns["ErpSafeDepositCode"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;
                gridView.Columns["OppositeCurr"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;
                gridView.Columns["ProjectCode"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;
                gridView.Columns["MuhRefCode"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;
                gridView.Columns["OppositeCurrAmount"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;
                gridView.Columns["DekontNo"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;
                gridView.Columns["PlasiyerCode"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;
                gridView.Columns["GeneralExplanation"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;
                gridView.Columns["TransactionResult"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;
                gridView.Columns["ErpFicheNo"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;

                gridView.Columns["ErpBankCode"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;
                gridView.Columns["ErpCustomerCode"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;
                gridView.Columns["Status"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;
                gridView.Columns["ReceiverAccountIban"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;
                gridView.Columns["FicheType"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.True;
                try
                {
                    gridView.ExportToPdf(savedialog.FileName);
                    ProcessHelper.Log.Write("Export as pdf has completed.", LogStatus.Success, nameof(SaveAsPdfButton_Click));
                }
                catch (Exception ex)
                {
                    ProcessHelper.Log.Write("Exception: " + ex.Message, LogStatus.Error, nameof(SaveAsPdfButton_Click));
                }
            }
        }
        /// <summary>
        /// Exports the grid to an xlsx file with the same header and selector settings as the PDF
        /// export, but with five columns left out of the output. As with the PDF export, a
        /// cancelled dialog does nothing and a failure is only logged.
        /// </summary>
        private void SaveAsExcel_Click(object sender, EventArgs e)
        {
            ProcessHelper.Log.Write("Method çağrıldı.", LogStatus.Information, nameof(SaveAsExcel_Click));
            SaveFileDialog savedialog = new SaveFileDialog();
            savedialog.DefaultExt = "xlsx";
            savedialog.Filter = "Xlsx files (*.xlsx)|*.xlsx";
            DialogResult result = savedialog.ShowDialog();
            if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(savedialog.FileName))
            {
                ProcessHelper.Log.Write("Exporting as excel...", LogStatus.Information, nameof(SaveAsExcel_Click));
                gridView.OptionsSelection.ShowCheckBoxSelectorInPrintExport = DevExpress.Utils.DefaultBoolean.True;
                _rtfPageHeader = _rtfPageHeader ?? gridView.OptionsPrint.RtfPageHeader;
                gridView.OptionsPrint.RtfPageHeader = _rtfPageHeader.Replace("dtStart", dtStart.Text).Replace("dtEnd", dtEnd.Text);
                gridView.OptionsPrint.EnableAppearanceOddRow = true;
                // These columns are left out of the Excel file. The flags persist until the PDF
                // export sets them back.
                gridView.Columns["ReceiverAccountIban"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.False;
                gridView.Columns["ErpBankCode"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.False;
                gridView.Columns["ErpCustomerCode"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.False;
                gridView.Columns["FicheType"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.False;
                gridView.Columns["Status"].OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.False;

                try
                {
                    gridView.ExportToXlsx(savedialog.FileName);
                    ProcessHelper.Log.Write("Export as excel has completed.", LogStatus.Success, nameof(SaveAsExcel_Click));
                }
                catch (Exception ex)
                {
                    ProcessHelper.Log.Write("Exception: " + ex.Message, LogStatus.Error, nameof(SaveAsExcel_Click));
                }
            }
        }
        /// <summary>
        /// F9 opens the grid's context menu at the bottom-right corner of the focused cell. A
        /// negative FocusedRowHandle, such as that of a group row, is ignored. So is a focused cell
        /// for which the view has no cell info.
        /// </summary>
        private void AccountSummary_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F9 && gridView.FocusedRowHandle >= 0)
            {
                GridViewInfo viewInfo = (GridViewInfo)gridView.GetViewInfo();
                GridCellInfo cellInfo = viewInfo.GetGridCellInfo(gridView.FocusedRowHandle, gridView.FocusedColumn);

                if (cellInfo != null)
                {
                    Point p = new Point(cellInfo.Bounds.Right, cellInfo.Bounds.Bottom);
                    // The cell bounds are relative to the grid, so they are turned into screen
                    // coordinates before the menu is shown.
                    p = grdAccountSummary.PointToScreen(p);
                    grdAccountSummary.ContextMenuStrip.Show(p);
                }
            }
        }
        private void GridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // After a header click the calls alternate. The first one keeps the selection and sets
            // headerClickCount to 1; the next one clears the selection and sets headerClickCount back to 0.
            if (IsHeaderClicked)
            {
                if (headerClickCount == 0)
                {
                    headerClickCount++;
                    IsHeaderClicked = false;
                }
                else
                {
                    headerClickCount--;
                    // IsHeaderClicked is cleared before ClearSelection. If clearing the selection
                    // raises this event again, the nested call skips the toggle and only refreshes
                    // the buttons.
                    IsHeaderClicked = false;
                    gridView.ClearSelection();
                }
            }

            EnableButtonIfSomethingSelected();
            EnableSaveButton();
        }
        /// <summary>
        /// Styles data cells by the row's Status text, compared with the DataStatus descriptions.
        /// Missing rows are grey italic and deselected. Invalid rows are red, with their missing
        /// fields boxed. Duplicate rows are grey italic but still selectable. Negative row handles,
        /// such as those of group rows, are drawn unchanged.
        /// </summary>
        private void GridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.RowHandle < 0) return;

            var dataStatus = gridView.GetRowCellValue(e.RowHandle, "Status")?.ToString();
            if (dataStatus == EnumHelper.GetDescription(DataStatus.Missing))
            {
                // Deselecting during drawing means a Missing row cannot stay selected once it is
                // drawn, whatever selected it.
                gridView.UnselectRow(e.RowHandle);
                e.Appearance.ForeColor = System.Drawing.Color.Gray;
                // The italic font is built once from the grid's font and is shared with the
                // Duplicate branch.
                e.Appearance.Font = _italicFont ?? (_italicFont = new System.Drawing.Font(this.grdAccountSummary.Font, System.Drawing.FontStyle.Italic));
            }
            else if (dataStatus == EnumHelper.GetDescription(DataStatus.Invalid))
            {
                e.Appearance.ForeColor = System.Drawing.Color.Red;

                // MissingField holds field names separated by commas, with no trimming.
                // "ErpBankCode,ProjectCode" boxes those two cells. "ErpBankCode, ProjectCode"
                // boxes only ErpBankCode, because the second name keeps its leading space.
                var missingField = gridView.GetRowCellValue(e.RowHandle, "MissingField").ToString();
                var missingFieldList = missingField.Split(',');

                if (missingFieldList.Contains(e.Column.FieldName))
                {
                    using (Pen pen = new Pen(Brushes.Red))
                        e.Cache.DrawRectangle(pen, e.Bounds);
                }

            }
            else if (dataStatus == EnumHelper.GetDescription(DataStatus.Duplicate))
            {
                e.Appearance.ForeColor = System.Drawing.Color.Gray;
                e.Appearance.Font = _italicFont ?? (_italicFont = new System.Drawing.Font(this.grdAccountSummary.Font, System.Drawing.FontStyle.Italic));
            }
        }        
        /// <summary>
        /// Sets the view's printing system to landscape pages on A4 paper.
        /// </summary>
        private void GridView_PrintInitialize(object sender, PrintInitializeEventArgs e)
        {
            var ps = e.PrintingSystem as DevExpress.XtraPrinting.PrintingSystemBase;
            ps.PageSettings.Landscape = true;
            ps.PageSettings.PaperKind = PaperKind.A4;
        }
    }
}
