/*
 * Handles editing in the account summary grid, where each row is a NetsisAccountSummaryData bank
 * transaction. Button-edit handlers let the user pick or clear the ERP references of the focused
 * row, such as check bills, accounting codes, credit cards, safe codes and opposite currency. They
 * write the results back with gridView.SetFocusedRowCellValue and, in most cases, close the
 * editor. ShowingEditor decides which cells may open, and ValidatingEditor limits the numeric
 * values typed into the rate and opposite amount cells. The context menu opening handler enables
 * bulk actions from the transferable flag and voucher type of the selected rows, and two menu
 * handlers flip that flag and store each change through VoucherTypeTable. Handlers that call
 * GetCurrencyValuesFromRow or GetCurrencyValue check IsDisposed before touching the grid again.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using eLogoBanking.Common;
using eLogoBanking.Common.ExternalTables;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Utility;
using fenmeLia.Models;
using fenmeLia.Process;
using NAF.Plugin.UI;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace fenmeLia
{
    public partial class AccountSummary : LogoBaseForm
    {

        /// <summary>
        /// Works only on check or bill transaction rows. Delete clears the four ERP fields and sets
        /// the status to Missing. Any other button opens CheckBillForm modally, checks the picked
        /// bills against the row's currency and amount, and then writes their joined references
        /// into the row.
        /// </summary>
        private void GetErpCheckBillNoRepoItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var row = (NetsisAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
            if (row.VoucherType != (int)TransactionVoucherType.CheckTransaction && row.VoucherType != (int)TransactionVoucherType.BillTransaction)
                return;
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
            {
                gridView.SetFocusedRowCellValue("ErpCheckBillNo", string.Empty);
                gridView.SetFocusedRowCellValue("ProjectCode", string.Empty);
                gridView.SetFocusedRowCellValue("PlasiyerCode", string.Empty);
                gridView.SetFocusedRowCellValue("MuhRefCode", string.Empty);
                gridView.SetFocusedRowCellValue("Status", EnumHelper.GetDescription(DataStatus.Missing));
                return;
            }

            // A local copy is normalised below, so row.AccountCurrency keeps its own code.
            var accountCurrency = row.AccountCurrency;
            // The dialog is released when the method ends, on every return below.
            using CheckBillForm checkBillForm = new CheckBillForm(row.Type, (TransactionVoucherType)row.VoucherType);
            // ShowDialog blocks until the form closes, and selectedCheckBills is read whatever
            // button closed it. An empty list passes both checks below, because Exists is false
            // and the amount check needs Count > 0, so the handler only closes the editor.
            checkBillForm.ShowDialog();
            foreach (var item in checkBillForm.selectedCheckBills)
            {
                // Both currency fields of each bill are normalised. Currency is compared with the
                // account currency in the sum below, and DovCinsi is compared in the mismatch
                // check.
                item.Currency = item.Currency == "TRY" || item.Currency == "YTL" ? "TL" : item.Currency;
                item.DovCinsi = item.DovCinsi == "TRY" || item.DovCinsi == "YTL" ? "TL" : item.DovCinsi;
            }
            accountCurrency = accountCurrency == "TRY" || accountCurrency == "YTL" ? "TL" : accountCurrency;

            // With "TRY" and "YTL" both folded into "TL", an account in "TRY" accepts a bill with
            // DovCinsi "YTL". An account in "USD" rejects a "TL" bill, and nothing is written to
            // the row.
            if (checkBillForm.selectedCheckBills.Exists(x => x.DovCinsi != accountCurrency))
            {
                InfoMessage.Show("Hareket para birimi ile Çek/Senet para birimi uyuşmamaktadır.");
                return;
            }
            // When TransactionSlipSettings is null, the amount check is skipped and any total is
            // accepted.
            if (row.TransactionSlipSettings?.IsCheckBillControlEnable ?? false)
            {
                // A check bill in the account's own currency counts with its Amount. Any other
                // bill counts with DovTutar. The sum must equal the absolute row amount, so an
                // outgoing (negative) transaction of -1500 matches bills totalling 1500.
                // The amounts are added as decimals, so 759.65 + 1736.61 + 3.74 equals 2500 exactly.
                decimal sumCbAmounts = checkBillForm.selectedCheckBills.Select(x => (decimal)(accountCurrency == x.Currency ? x.Amount : x.DovTutar)).Sum();

                // The Count guard matters because an empty selection sums to 0, which would
                // otherwise fail against any non-zero row amount.
                if (sumCbAmounts != (decimal)Math.Abs(row.Amount) && checkBillForm.selectedCheckBills.Count > 0)
                {
                    InfoMessage.Show("Hareket tutarı ile Çek/Senet tutarı uyuşmamaktadır.");
                    return;
                }
            }

            if (checkBillForm.selectedCheckBills.Count > 0)
            {
                // Bill numbers keep their selection order and any repeats, while the other three
                // codes are de-duplicated. For example, bills A and B that share project P give
                // "A;B" and "P".
                string erpCheckBillNo = string.Join(";", checkBillForm.selectedCheckBills.Select(s => s.CheckBillNo));
                string projectCode = string.Join(";", checkBillForm.selectedCheckBills.Select(s => s.ProjectCode).Distinct().ToList());
                string plasiyerCode = string.Join(";", checkBillForm.selectedCheckBills.Select(s => s.PlasiyerCode).Distinct().ToList());
                string muhRefCode = string.Join(";", checkBillForm.selectedCheckBills.Select(s => s.MuhRefCode).Distinct().ToList());
                gridView.SetFocusedRowCellValue("ErpCheckBillNo", erpCheckBillNo);
                gridView.SetFocusedRowCellValue("ProjectCode", projectCode);
                gridView.SetFocusedRowCellValue("PlasiyerCode", plasiyerCode);
                gridView.SetFocusedRowCellValue("MuhRefCode", muhRefCode);
                // The opposite currency fields are recomputed from the row after the new
                // references are set. If the form has been disposed by the time the call returns,
                // the handler stops before writing to the grid.
                var currencyKeys = GetCurrencyValuesFromRow(row);
                if (IsDisposed) return;
                gridView.SetFocusedRowCellValue("OppositeCurrType", currencyKeys.OppositeCurrencyType);
                gridView.SetFocusedRowCellValue("OppositeCurr", currencyKeys.OppositeCurrencyName);
                gridView.SetFocusedRowCellValue("OppositeCurrAmount", currencyKeys.OppositeCurrencyAmount);
                gridView.SetFocusedRowCellValue("OppositeCurrencyCanChange", currencyKeys.OppositeCurrencyCanChange);
            }
            // Closes the in-place button editor of the focused cell. Every early return above
            // leaves it open.
            gridView.CloseEditor();
        }

        /// <summary>
        /// Lets the user pick the opposite currency of the focused row, but only when
        /// OppositeCurrencyCanChange allows it. Delete does nothing here. If the lookup returns
        /// text that is not an integer, no cell changes and the editor is just closed.
        /// </summary>
        private void getOppositeCurrencyRepoItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var row = (NetsisAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
            if (row.OppositeCurrencyCanChange == false)
                return;
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
                return;
            string selectedCurrency = ProcessHelper.GetErpCurrencyFromLookUp();
            int currencyNumber;
            if (int.TryParse(selectedCurrency, out currencyNumber))
            {
                var netsisCode = ProcessHelper.GetCurrencyNumberFromNetsisNumber(currencyNumber);
                // First needs the converted code to be a key of Constant.NetsisCurrencyTypes, and
                // throws when no entry matches.
                var currencyName = Constant.NetsisCurrencyTypes.First(p => p.Key == netsisCode).Value;
                gridView.SetFocusedRowCellValue("OppositeCurrType", selectedCurrency);
                gridView.SetFocusedRowCellValue("OppositeCurr", currencyName);

                // A rate for the row date is fetched only when the opposite currency differs from
                // the row currency and is not lira, written as "TL" or "TRY". Otherwise the
                // opposite amount cell is set to an empty string.
                if (row.Currency != row.OppositeCurr && row.OppositeCurr != "TL" && row.OppositeCurr != "TRY")
                {
                    var kur = GetCurrencyValue(
                        row.Date,
                            currencyNumber, out UserCurrencyResourceType resourceType);
                    if (IsDisposed) return;
                    gridView.SetFocusedRowCellValue("OppositeCurrAmount", kur);
                }
                else
                    gridView.SetFocusedRowCellValue("OppositeCurrAmount", "");
            };
            gridView.CloseEditor();
        }

        /// <summary>
        /// Sets the enabled and visible state of each context menu item from the focused row and
        /// the selected rows, each time the menu opens.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            var allTransferable = true;
            var allNonTransferable = true;
            // Enabled for any selection here, and turned off again further down when every
            // selected row is non-transferable.
            changeSlipTypeMenuItem.Enabled = gridView.SelectedRowsCount != 0;
            var voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));
            // Slip detail and change actions need an ERP fiche number and are never offered for
            // safe deposit rows.
            var detailVisible = !string.IsNullOrEmpty(gridView.GetFocusedRowCellValue("ErpFicheNo")?.ToString()) && voucherType != (int)TransactionVoucherType.SafeDeposit;
            var row = (NetsisAccountSummaryData)gridView.GetFocusedRow();
            // Enum.Parse needs AccountBankCode to name an EhoBanks member or hold a number, and
            // throws otherwise. The receipt PDF item is shown only for three banks and enabled
            // only when zero or one row is selected.
            var ehoBankCode = (EhoBanks)Enum.Parse(typeof(EhoBanks), row.AccountBankCode);
            fisInceleToolStripMenuItem.Enabled = detailVisible;
            fisDegistirToolStripMenuItem.Enabled = detailVisible;
            viewDekontPdfMenuItem.Visible = ehoBankCode == EhoBanks.IsBank || ehoBankCode == EhoBanks.YapiKredi || ehoBankCode == EhoBanks.Garanti;
            viewDekontPdfMenuItem.Enabled = gridView.SelectedRowsCount < 2;

            // Every bulk-set item starts disabled. The loop then enables an item as soon as one
            // selected row qualifies, so a single matching row is enough.
            setAllAccountingCodeMenuItem.Enabled = false;
            setAllBankCodeMenuItem.Enabled = false;
            setAllCustomerCodeMenuItem.Enabled = false;
            setAllBankCodeForTransferMenuItem.Enabled = false;
            setAllBankCodeForHavaleEftMenuItem.Enabled = false;
            setAllProjectCodeMenuItem.Enabled = false;

            // Both flags start true, and each row clears one of them. With no selection both stay
            // true, which is why the empty case is tested first below.
            foreach (var rowHandle in gridView.GetSelectedRows())
            {
                var selectedRow = (NetsisAccountSummaryData)gridView.GetRow(rowHandle);
                if (selectedRow.IsNonTransferable)
                    allTransferable = false;
                else
                    allNonTransferable = false;

                if (!selectedRow.IsNonTransferable && selectedRow.VoucherType == (int)TransactionVoucherType.RemittalOrEft)
                {
                    setAllCustomerCodeMenuItem.Enabled = true;
                    setAllBankCodeMenuItem.Enabled = true;
                    setAllBankCodeForHavaleEftMenuItem.Enabled = true;
                }
                if (!selectedRow.IsNonTransferable && selectedRow.VoucherType == (int)TransactionVoucherType.Virement)
                {
                    setAllBankCodeMenuItem.Enabled = true;
                    setAllBankCodeForTransferMenuItem.Enabled = true;
                }
                if (!selectedRow.IsNonTransferable && (selectedRow.VoucherType == (int)TransactionVoucherType.BankTransaction || selectedRow.VoucherType == (int)TransactionVoucherType.CreditCardSlip || selectedRow.VoucherType == (int)TransactionVoucherType.PerDiem))
                {
                    setAllAccountingCodeMenuItem.Enabled = true;
                }
                // Project codes can be bulk-set for any row except CheckTransaction and CreditCardSlip,
                // whether it is transferable or not.
                if (selectedRow.VoucherType != (int)TransactionVoucherType.CheckTransaction && selectedRow.VoucherType != (int)TransactionVoucherType.CreditCardSlip)
                {
                    setAllProjectCodeMenuItem.Enabled = true;
                }
            }

            // Example: with two selected rows, one of them non-transferable, both flags are false,
            // so both actions are offered. The last branch is always true when it is reached.
            if (gridView.GetSelectedRows().Length == 0)
            {
                setTransactionNonTransferableMenuItem.Enabled = false;
                setTransactionTransferableMenuItem.Enabled = false;
            }
            else if (allNonTransferable)
            {
                setTransactionNonTransferableMenuItem.Enabled = false;
                setTransactionTransferableMenuItem.Enabled = true;
                changeSlipTypeMenuItem.Enabled = false;
            }
            else if (allTransferable)
            {
                setTransactionNonTransferableMenuItem.Enabled = true;
                setTransactionTransferableMenuItem.Enabled = false;
            }
            else if (!allTransferable && !allNonTransferable)
            {
                setTransactionNonTransferableMenuItem.Enabled = true;
                setTransactionTransferableMenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// Accepts only the voucher types that also enable the bulk accounting code action. Delete
        /// clears the code, and an empty lookup result leaves the cell as it was.
        /// </summary>
        private void GetErpAccountingCodeRepoItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));
            if (voucherType != (int)TransactionVoucherType.BankTransaction &&
                voucherType != (int)TransactionVoucherType.CreditCardSlip &&
                voucherType != (int)TransactionVoucherType.PerDiem)
                return;

            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
            {
                gridView.SetFocusedRowCellValue("AccountingCode", string.Empty);
                return;
            }
            string accountingCode = ProcessHelper.GetErpAccountingCodeFromLookUp();
            if (!string.IsNullOrEmpty(accountingCode))
            {
                gridView.SetFocusedRowCellValue("AccountingCode", accountingCode);
            }

            gridView.CloseEditor();
        }

        /// <summary>
        /// Uses the same ERP accounting code lookup as the handler above, but writes the result to
        /// BankAccountingCode.
        /// </summary>
        private void GetBankAccountingCodeRepoItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));
            // Only per diem rows carry a bank accounting code.
            if (voucherType != (int)TransactionVoucherType.PerDiem)
                return;

            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
            {
                gridView.SetFocusedRowCellValue("BankAccountingCode", string.Empty);
                return;
            }
            var accountingCode = ProcessHelper.GetErpAccountingCodeFromLookUp();
            if (!string.IsNullOrEmpty(accountingCode))
            {
                gridView.SetFocusedRowCellValue("BankAccountingCode", accountingCode);
            }

            gridView.CloseEditor();
        }
        /// <summary>
        /// Delete clears the card number for any voucher type, while a lookup opens only for credit
        /// card slips. A selected card also refreshes the opposite currency fields. This handler
        /// does not call CloseEditor.
        /// </summary>
        private void getErpCreditCardNoRepoItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
                gridView.SetFocusedRowCellValue("ErpCreditCardNo", string.Empty);
            else if (voucherType == (int)TransactionVoucherType.CreditCardSlip)
            {
                string creditCardNo = ProcessHelper.GetCreditCardNoFromLookUp();
                if (!string.IsNullOrEmpty(creditCardNo))
                {
                    gridView.SetFocusedRowCellValue("ErpCreditCardNo", creditCardNo);
                    var row = (NetsisAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
                    var currencyKeys = GetCurrencyValuesFromRow(row);
                    if (IsDisposed) return;
                    gridView.SetFocusedRowCellValue("OppositeCurrType", currencyKeys.OppositeCurrencyType);
                    gridView.SetFocusedRowCellValue("OppositeCurr", currencyKeys.OppositeCurrencyName);
                    gridView.SetFocusedRowCellValue("OppositeCurrAmount", currencyKeys.OppositeCurrencyAmount);
                    gridView.SetFocusedRowCellValue("OppositeCurrencyCanChange", currencyKeys.OppositeCurrencyCanChange);
                }
            }
        }

        /// <summary>
        /// Delete clears the safe code, as the comment inside says. A selection first builds a
        /// currency filter for the lookup from the row currency, then writes the chosen code and
        /// refreshes the opposite currency fields.
        /// </summary>
        public void GetErpSafeDepositCodeRepoItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var accountSummaryItem = (NetsisAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);

            // Delete clears the safe code for any voucher type. Selection opens only for
            // safe deposit rows.
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
            {
                gridView.SetFocusedRowCellValue("ErpSafeDepositCode", string.Empty);
            }
            else
            if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.SafeDeposit)
            {
                // The filter always includes "0". A row currency with a non-zero key adds its
                // converted number, giving "0,n", while a key of 0 leaves the filter as "0" alone.
                string currencyTypeNumbers = "0";

                // First throws if no entry of Constant.NetsisCurrencyTypes has the row currency as
                // its value.
                int netsisCurrencyNumber = Constant.NetsisCurrencyTypes.First(p => p.Value == accountSummaryItem.Currency).Key;

                if (netsisCurrencyNumber != 0)
                {
                    netsisCurrencyNumber = ProcessHelper.GetNetsisCurrencyNumber(netsisCurrencyNumber);
                    currencyTypeNumbers += "," + netsisCurrencyNumber;
                }

                string selectedSafeDepositCode = ProcessHelper.GetSafeDepositCodeFromLookUp(currencyTypeNumbers);

                if (!string.IsNullOrEmpty(selectedSafeDepositCode))
                {
                    gridView.SetFocusedRowCellValue("ErpSafeDepositCode", selectedSafeDepositCode);

                    var currencyKeys = GetCurrencyValuesFromRow(accountSummaryItem);
                    if (IsDisposed) return;
                    gridView.SetFocusedRowCellValue("OppositeCurrType", currencyKeys.OppositeCurrencyType);
                    gridView.SetFocusedRowCellValue("OppositeCurr", currencyKeys.OppositeCurrencyName);
                    gridView.SetFocusedRowCellValue("OppositeCurrAmount", currencyKeys.OppositeCurrencyAmount);
                    gridView.SetFocusedRowCellValue("OppositeCurrencyCanChange", currencyKeys.OppositeCurrencyCanChange);
                }
            }
        }

        /// <summary>
        /// Runs before a cell editor opens and sets Cancel to keep the cell read-only. Each check
        /// below is independent, so a cell opens only when none of them cancels.
        /// </summary>
        private void GridView_ShowingEditor(object sender, CancelEventArgs e)
        {
            var voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));
            // Rows in Saved or NonTransferable status are read-only. The checks below only ever set Cancel
            // to true, so none of them can reopen such a row.
            if (gridView.GetFocusedRowCellValue("Status")?.ToString() == EnumHelper.GetDescription(DataStatus.Saved) || gridView.GetFocusedRowCellValue("Status")?.ToString() == EnumHelper.GetDescription(DataStatus.NonTransferable))
                e.Cancel = true;
            //Aşağıdaki voucherlerde dekontno düzenlenebilir olmalı !
            if (gridView.FocusedColumn.FieldName == "DekontNo")
                if (voucherType != (int)TransactionVoucherType.RemittalOrEft &&
                    voucherType != (int)TransactionVoucherType.Virement &&
                    voucherType != (int)TransactionVoucherType.BankTransaction &&
                    voucherType != (int)TransactionVoucherType.CreditCardSlip)
                    e.Cancel = true;
            // Blocks the opposite amount when no opposite currency type is set, which is stored as
            // "0".
            if (gridView.FocusedColumn.FieldName == "OppositeCurrAmount")
                if (gridView.GetFocusedRowCellValue("OppositeCurrType").ToString() == "0")
                    e.Cancel = true;
            // The opposite amount can also be edited only for remittal/EFT and virement rows, and
            // only when the row currency and the opposite currency differ. Both rules apply
            // together with the type check above.
            int[] voucherTypes = { (int)TransactionVoucherType.RemittalOrEft, (int)TransactionVoucherType.Virement };
            if (gridView.FocusedColumn.FieldName == "OppositeCurrAmount")
                if (gridView.GetFocusedRowCellValue("Currency").ToString() == gridView.GetFocusedRowCellValue("OppositeCurr").ToString() || !voucherTypes.Contains(voucherType))
                    e.Cancel = true;

            // The currency rate stays locked when its value is "0" or when the row currency is
            // "TL".
            if (gridView.FocusedColumn.FieldName == "CurrencyRate")
                if (gridView.GetFocusedRowCellValue("CurrencyRate")?.ToString() == "0")
                    e.Cancel = true;
            if (gridView.FocusedColumn.FieldName == "CurrencyRate")
                if (gridView.GetFocusedRowCellValue("Currency")?.ToString() == "TL")
                    e.Cancel = true;
        }

        /// <summary>
        /// Fills the account combo with the IBANs of the chosen bank, in list order, and selects
        /// the first one. Nothing changes while the bank text is empty.
        /// </summary>
        private void bankSelectorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bankSelectorComboBox.Text != "")
            {
                accountSelectorComboBox.DataSource = _accountInformationList.Where(x => x.BankName == bankSelectorComboBox.Text).Select(y => y.Iban).ToList();
                accountSelectorComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Stores the grouping combo index only when no stored value exists or the stored one
        /// differs, so an unchanged choice causes no write. The cached _ehoSettingsModels list is
        /// not updated here.
        /// </summary>
        private void SaveTransactionsScreenSettings()
        {
            EhoSettingsModel ehoSettingsModel = _ehoSettingsModels.Where(w => w.SettingKey == "TransactionAsGroupComboIndex").FirstOrDefault();
            if (ehoSettingsModel == null || ehoSettingsModel.SettingValue != comboAsGrouping.SelectedIndex.ToString())
                ProcessHelper.EhoSettingsTable.InsertUpdate(new EhoSettingsModel()
                {
                    SettingKey = "TransactionAsGroupComboIndex",
                    SettingValue = comboAsGrouping.SelectedIndex.ToString()
                });
        }
        /// <summary>
        /// Shows or hides the balance column to match the check box.
        /// </summary>
        private void ChcShowBalanceColumn_CheckedChanged(object sender, EventArgs e)
        {
            colStringBalance.Visible = chcShowBalanceColumn.Checked;
        }

        /// <summary>
        /// Marks the selected rows non-transferable. Rows that already have an ERP fiche number, or
        /// are already non-transferable, are skipped without notice. The message counts only the
        /// rows that changed and appears only when at least one did.
        /// </summary>
        private void SetTransactionNonTransferableMenuItem_Click(object sender, EventArgs e)
        {
            int counter = 0;
            foreach (var index in gridView.GetSelectedRows())
            {
                var dataRow = (NetsisAccountSummaryData)gridView.GetRow(index);
                // Only rows without an ERP fiche number that are still transferable are changed.
                // Each one is marked NonTransferable and stored right away.
                if (string.IsNullOrEmpty(dataRow.ErpFicheNo) && dataRow.IsNonTransferable == false)
                {
                    dataRow.IsNonTransferable = true;
                    dataRow.Status = EnumHelper.GetDescription(DataStatus.NonTransferable);
                    // Each row is stored as it is changed, before the grid row is redrawn, so a
                    // failure partway leaves the earlier rows already saved.
                    ProcessHelper.VoucherTypeTable.InsertTable(dataRow.UniqueId, dataRow.VoucherType, (int)DataStatus.NonTransferable, false, 0, "");
                    gridView.RefreshRow(index);
                    counter += 1;
                }
            }
            if (counter != 0)
                InfoMessage.Show($"Seçilen {counter} adet kaydın durumu güncellenmiştir");
        }

        /// <summary>
        /// Reverses the action above for selected rows that have no ERP fiche number and are
        /// non-transferable. Each row's status is worked out again from its ERP fields instead of
        /// being reset to one fixed value.
        /// </summary>
        private void SetTransactionTransferableMenuItem_Click(object sender, EventArgs e)
        {
            int counter = 0;
            foreach (var index in gridView.GetSelectedRows())
            {
                var dataRow = (NetsisAccountSummaryData)gridView.GetRow(index);
                if (string.IsNullOrEmpty(dataRow.ErpFicheNo) && dataRow.IsNonTransferable == true)
                {
                    dataRow.IsNonTransferable = false;
                    var missingField = "";
                    // GetSummaryStatusText reads the row's codes and also returns the name of the
                    // missing field through MissingField, which is copied to the row next.
                    dataRow.Status = GetSummaryStatusText(voucherType: dataRow.VoucherType,
                                                erpBankCode: dataRow.ErpBankCode, erpCustomerCode: dataRow.ErpCustomerCode, erpCheckBillNo: dataRow.ErpCheckBillNo,
                                                accountingCode: dataRow.AccountingCode, creditcardNo: dataRow.ErpCreditCardNo, erpSafeDepositCode: dataRow.ErpSafeDepositCode,
                                                projeKod: dataRow.ProjectCode, PlasiyerCode: dataRow.PlasiyerCode, muhRefKod: dataRow.MuhRefCode, MissingField: out missingField, isNonTransferable: dataRow.IsNonTransferable, netsisAccountSummaryData: dataRow, bankAccountingCode: dataRow.BankAccountingCode);
                    dataRow.MissingField = missingField;
                    // The grid status comes from the value computed above, while the stored record
                    // is written with DataStatus.Ready.
                    ProcessHelper.VoucherTypeTable.InsertTable(dataRow.UniqueId, dataRow.VoucherType, (int)DataStatus.Ready, false, 0, "");
                    gridView.RefreshRow(index);
                    counter += 1;
                }
            }
            if (counter != 0)
                InfoMessage.Show($"Seçilen {counter} adet kaydın durumu güncellenmiştir");
        }

        /// <summary>
        /// Validates typed values for the opposite amount and currency rate columns only. The first
        /// failing rule sets its error text and returns.
        /// </summary>
        private void gridView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {

            // Only string editor values are parsed. Any other value fails as non-numeric. Zero,
            // negative values and values of 100 or more are rejected.
            if (gridView.FocusedColumn.FieldName == "OppositeCurrAmount" || gridView.FocusedColumn.FieldName == "CurrencyRate")
            {
                decimal value;

                if (!decimal.TryParse(e.Value as string, out value))
                {
                    e.Valid = false;
                    e.ErrorText = "Numeric değer giriniz.";
                    return;
                }
                else if (value <= decimal.Zero)
                {
                    e.Valid = false;
                    e.ErrorText = "Değer 0 dan büyük olmalıdır.";
                    return;
                }
                else if (value >= 100)
                {
                    e.Valid = false;
                    e.ErrorText = "Değer 100 den küçük olmalıdır.";
                    return;
                }
                else
                {
                    // The value is positive here, so Truncate removes the integer part and leaves
                    // a fraction between 0 and 1. Decimal keeps trailing zeros, so 12.34000 gives
                    // the fraction text "0.34000" with five digits and is rejected, while 12.3400
                    // passes.
                    decimal fraction = value - decimal.Truncate(value);
                    if (fraction > decimal.Zero)
                    {
                        // The fraction is checked as text. For 12.34567, fraction is 0.34567, whose
                        // text "0.34567" is longer than 4 characters. Substring(2) drops the
                        // leading "0" and the separator, leaving "34567", which has 5 digits and
                        // is rejected. For 12.5, the text "0.5" is short enough to skip the check.
                        if (fraction.ToString().Length > 4)
                        {
                            string decimalAfter = fraction.ToString().Substring(2);
                            if (decimalAfter.Length > 4)
                            {
                                e.Valid = false;
                                e.ErrorText = "Ondalık kısım en fazla 4 basamak içerebilir.";
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer components container is disposed only on an explicit dispose. Base
            // disposal runs in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
