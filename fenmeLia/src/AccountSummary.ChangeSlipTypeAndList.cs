/*
 * Lets the user retype selected bank transaction rows in the grid to another slip kind and refill
 * their ERP-related cells. It also validates the query date range, loads the chosen account's
 * transactions from the cloud service, and keeps the status column and buttons in step with cell
 * edits. GetDataButton_Click rebuilds the date-range rule, validates, resolves _accountInfo, fills
 * _bankAccountTransactionRequest, and binds the response to gridView. ChangeSlipType works on that
 * bound data. It collects eligible selected rows, hands them to a per-type helper, then rewrites
 * each changed row's cells from the matching rule in _firmSettings.SlipSettings.
 * GridView_CellValueChanged recomputes a row's Status and MissingField whenever one of its ERP
 * code cells changes.
 */
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using eLogoBanking.Common;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Services;
using eLogoBanking.Common.Utility;
using fenmeLia.Models;
using fenmeLia.Process;
using NAF.Plugin.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using static fenmeLia.Process.ProcessHelper;

namespace fenmeLia
{
    public partial class AccountSummary : LogoBaseForm
    {
        /// <summary>
        /// Does nothing unless the dialog returns Yes. The voucherType argument is passed to the
        /// dialog, and the type the user picks (changeSlipTypeVM.SlipType) drives everything below.
        /// </summary>
        private async Task ChangeSlipType(TransactionVoucherType voucherType = TransactionVoucherType.RemittalOrEft)
        {
            var changeSlipTypeVM = ChangeSlipTypeForm.Show(voucherType);

            if (changeSlipTypeVM.DialogResult == DialogResult.Yes)
            {
                // The active filter is saved as a string, cleared for the whole run, and restored
                // after all writes. While it is cleared, the row handles collected below and the
                // PerDiem scan both refer to the unfiltered row set.
                string gridColumnFilter = this.gridView.ActiveFilterString;
                this.gridView.ClearColumnsFilter();

                ProcessHelper.LoadingScreen.ShowScreen();

                // These two lists are filled in step, so position i in both refers to the same
                // grid row. The write-back loop below relies on that pairing through its count
                // index.
                var accountSummaryData = new List<NetsisAccountSummaryData>();
                var accountSumIndexNumbers = new List<int>();

                foreach (int selectedIndex in this.gridView.GetSelectedRows())
                {
                    var accountSummary = (NetsisAccountSummaryData)gridView.GetRow(selectedIndex);
                    // Credit rows are skipped when the type picked in the dialog is CreditCardSlip.
                    if (accountSummary.DebitOrCredit == "A" && changeSlipTypeVM.SlipType == TransactionVoucherType.CreditCardSlip)
                    {
                        continue;
                    }

                    // The null-conditional ToString makes a missing cell count as an empty fiche
                    // number.
                    string erpFicheNo = gridView.GetRowCellValue(selectedIndex, "ErpFicheNo")?.ToString();
                    // Rows that already carry an ERP fiche number or are NonTransferable are never
                    // retyped.
                    if (!string.IsNullOrEmpty(erpFicheNo) || gridView.GetRowCellValue(selectedIndex, "Status").ToString() == EnumHelper.GetDescription(DataStatus.NonTransferable))
                    {
                        continue;
                    }

                    accountSummaryData.Add(accountSummary);
                    accountSumIndexNumbers.Add(selectedIndex);
                }

                // A picked type not listed here calls no helper. The loop below then acts only on
                // rows whose HasVoucherTypeChanged flag is already true.
                switch (changeSlipTypeVM.SlipType)
                {
                    case TransactionVoucherType.RemittalOrEft:
                        ChangeSlipTypeToRemittalOrEft(accountSummaryData, accountSumIndexNumbers);
                        break;

                    case TransactionVoucherType.Virement:
                        ChangeSlipTypeToVirement(accountSummaryData, accountSumIndexNumbers);
                        break;

                    case TransactionVoucherType.BankTransaction:
                        ChangeSlipTypeToBank(accountSummaryData, accountSumIndexNumbers);
                        break;

                    case TransactionVoucherType.CheckTransaction:
                        ChangeSlipTypeToCheckBill(accountSummaryData, accountSumIndexNumbers, TransactionVoucherType.CheckTransaction);
                        break;

                    case TransactionVoucherType.BillTransaction:
                        ChangeSlipTypeToCheckBill(accountSummaryData, accountSumIndexNumbers, TransactionVoucherType.BillTransaction);
                        break;

                    case TransactionVoucherType.CreditCardSlip:
                        ChangeSlipTypeToCreditCard(accountSummaryData, accountSumIndexNumbers, TransactionVoucherType.CreditCardSlip);
                        break;

                    case TransactionVoucherType.SafeDeposit:
                        ChangeSlipTypeToSafeDeposit(accountSummaryData, accountSumIndexNumbers, TransactionVoucherType.SafeDeposit);
                        break;

                    case TransactionVoucherType.PerDiem:
                        ChangeSlipTypeToPerDiem(accountSummaryData, accountSumIndexNumbers, TransactionVoucherType.PerDiem);
                        break;
                }

                // count indexes accountSumIndexNumbers in parallel with accountSummaryData. It is
                // incremented for every account, changed or not, so the pairing never drifts.
                int count = 0;

                foreach (var account in accountSummaryData)
                {
                    if (account.HasVoucherTypeChanged)
                    {
                        // Most fields start empty, so a row with no matching rule gets these cells
                        // cleared by the writes below. The accounting, bank and customer codes
                        // start from the row's own values instead.
                        string plasiyerCode = string.Empty;
                        string projectCode = string.Empty;
                        string muhRefCode = string.Empty;
                        string accountingCode = account.AccountingCode;
                        string dekontSeriNo = string.Empty;
                        string creditCardNo = string.Empty;
                        string erpSafeDepositCode = string.Empty;
                        string erpBankCode = account.ErpBankCode;
                        string erpCustomerCode = account.ErpCustomerCode;
                        string description = string.Empty;
                        // The firm-level flag is only used when no rule matches, to decide whether
                        // the plasiyer code is looked up from the current account.
                        var servicePlasiyerParams = _firmSettings.NotificationSettings.IsEftPlasiyerCode;

                        // The rule is written to the grid even when it is null, so a row with no
                        // matching rule ends up with an empty TransactionSlipSettings cell.
                        var slipSetting = GetRuleSettings(_firmSettings.SlipSettings, account, changeSlipTypeVM.SlipType);
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "TransactionSlipSettings", slipSetting);
                        if (slipSetting != null)
                        {
                            account.TransactionSlipSettings = slipSetting;

                            // With a rule, the plasiyer code comes from the current account only
                            // when the rule asks for it and the row has a customer code. Otherwise
                            // the rule's own plasiyer code is used, which may itself be empty.
                            if (slipSetting.IsPlasiyerCodeFromCurrentAccount && !string.IsNullOrEmpty(account.ErpCustomerCode))
                            {
                                plasiyerCode = ProcessHelper.GetPlasiyerCodeFromCurrentAccount(account.ErpCustomerCode);
                            }
                            else
                            {
                                plasiyerCode = slipSetting.PlasiyerCode;
                            }

                            projectCode = slipSetting.ProjectCode;
                            muhRefCode = slipSetting.AccountingReferenceCode;
                            accountingCode = slipSetting.AccountingCode;
                            dekontSeriNo = slipSetting.ReceiptSerialNo;
                            creditCardNo = slipSetting.CreditCardNo;
                            erpSafeDepositCode = slipSetting.SafeDepositCard;
                            erpBankCode = slipSetting.ErpBankCode;
                            erpCustomerCode = slipSetting.ErpCustomerCode;
                            description = slipSetting.Description;

                            // AccountingCode is written only when a rule matched; without a rule
                            // the cell keeps its existing value.
                            gridView.SetRowCellValue(accountSumIndexNumbers[count], "AccountingCode", accountingCode);

                            // When the type picked in the dialog is RemittalOrEft and the row has
                            // both codes, whichever code the rule itself supplies wins and the
                            // other is emptied. If the rule supplies both, both
                            // locals end up empty and the grid keeps the row's own codes through
                            // the fallback further down.
                            if (changeSlipTypeVM.SlipType == TransactionVoucherType.RemittalOrEft && !string.IsNullOrEmpty(erpBankCode) && !string.IsNullOrEmpty(erpCustomerCode))
                            {
                                if (!string.IsNullOrEmpty(slipSetting.ErpCustomerCode))
                                {
                                    erpBankCode = string.Empty;
                                }

                                if (!string.IsNullOrEmpty(slipSetting.ErpBankCode))
                                {
                                    erpCustomerCode = string.Empty;
                                }
                            }
                        }
                        else
                        {
                            // Without a rule, the plasiyer code is fetched from the current
                            // account only when the firm's EFT flag is set and a customer code
                            // exists. Otherwise it is cleared.
                            if (servicePlasiyerParams && !string.IsNullOrEmpty(account.ErpCustomerCode))
                            {
                                plasiyerCode = ProcessHelper.GetPlasiyerCodeFromCurrentAccount(account.ErpCustomerCode);
                            }
                            else
                            {
                                plasiyerCode = "";
                            }
                        }
                        // These writes run whether or not a rule matched. Without a rule,
                        // MuhRefCode, ProjectCode, ErpCreditCardNo, ErpSafeDepositCode and
                        // GeneralExplanation all become empty.
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "PlasiyerCode", plasiyerCode);
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "MuhRefCode", muhRefCode);
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "ProjectCode", projectCode);
                        ((NetsisAccountSummaryData)this.gridView.GetRow(accountSumIndexNumbers[count])).DekontSeriNo = dekontSeriNo;
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "ErpCreditCardNo", creditCardNo);
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "ErpSafeDepositCode", erpSafeDepositCode);
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "GeneralExplanation", description);

                        this.gridView.RefreshRowCell(accountSumIndexNumbers[count], this.gridView.Columns["PlasiyerCode"]);
                        this.gridView.RefreshRowCell(accountSumIndexNumbers[count], this.gridView.Columns["MuhRefCode"]);
                        this.gridView.RefreshRowCell(accountSumIndexNumbers[count], this.gridView.Columns["ProjectCode"]);
                        this.gridView.RefreshRowCell(accountSumIndexNumbers[count], this.gridView.Columns["AccountingCode"]);
                        this.gridView.RefreshRowCell(accountSumIndexNumbers[count], this.gridView.Columns["ErpCreditCardNo"]);
                        this.gridView.RefreshRowCell(accountSumIndexNumbers[count], this.gridView.Columns["ErpSafeDepositCode"]);
                        this.gridView.RefreshRowCell(accountSumIndexNumbers[count], this.gridView.Columns["GeneralExplanation"]);

                        // Currency values are read from the row after the writes above, so they
                        // see the updated cells. If the form was disposed in the meantime, the
                        // method returns at once and makes no further grid writes.
                        var currencyValues = GetCurrencyValuesFromRow((NetsisAccountSummaryData)gridView.GetRow(accountSumIndexNumbers[count]));
                        if (IsDisposed) return;

                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "OppositeCurr", currencyValues.OppositeCurrencyName);
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "OppositeCurrType", currencyValues.OppositeCurrencyType);
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "OppositeCurrAmount", currencyValues.OppositeCurrencyAmount);
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "OppositeCurrencyCanChange", currencyValues.OppositeCurrencyCanChange);

                        this.gridView.RefreshRowCell(accountSumIndexNumbers[count], this.gridView.Columns["OppositeCurr"]);
                        this.gridView.RefreshRowCell(accountSumIndexNumbers[count], this.gridView.Columns["OppositeCurrType"]);
                        this.gridView.RefreshRowCell(accountSumIndexNumbers[count], this.gridView.Columns["OppositeCurrAmount"]);
                        this.gridView.RefreshRowCell(accountSumIndexNumbers[count], this.gridView.Columns["OppositeCurrencyCanChange"]);

                        // The rate cell changes only when the computed currency type is non-zero;
                        // for zero the existing CurrencyRate stays.
                        if (currencyValues.CurrencyType != 0)
                        {
                            gridView.SetRowCellValue(accountSumIndexNumbers[count], "CurrencyRate", currencyValues.CurrencyAmount);
                            this.gridView.RefreshRowCell(accountSumIndexNumbers[count], this.gridView.Columns["CurrencyRate"]);
                        }

                        // When the type picked in the dialog is SafeDeposit, RemittalOrEft or
                        // Virement, the bank code takes precedence over the customer code. The row object is cleared as well as the local,
                        // because the grid write below falls back to account.ErpCustomerCode when
                        // the local is empty.
                        if (!string.IsNullOrEmpty(erpBankCode) && (changeSlipTypeVM.SlipType == TransactionVoucherType.SafeDeposit || changeSlipTypeVM.SlipType == TransactionVoucherType.RemittalOrEft || changeSlipTypeVM.SlipType == TransactionVoucherType.Virement))
                        {
                            erpCustomerCode = string.Empty;
                            account.ErpCustomerCode = string.Empty;
                        }

                        // When the picked type is RemittalOrEft, a customer code survives only when the bank-code
                        // check above left no bank code. Clearing account.ErpBankCode as well
                        // stops the fallback at the next SetRowCellValue from bringing the old
                        // bank code back, so at most one of the two codes reaches the grid.
                        if (!string.IsNullOrEmpty(erpCustomerCode) && changeSlipTypeVM.SlipType == TransactionVoucherType.RemittalOrEft)
                        {
                            erpBankCode = string.Empty;
                            account.ErpBankCode = string.Empty;
                        }

                        // An empty local falls back to the row object's value. Example:
                        // RemittalOrEft, the rule gives bank code "X", and the row has customer
                        // code "C". The bank-code check clears the customer code in both places,
                        // so the grid receives ErpBankCode "X" and ErpCustomerCode "".
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "ErpBankCode", string.IsNullOrEmpty(erpBankCode) ? account.ErpBankCode : erpBankCode);
                        gridView.SetRowCellValue(accountSumIndexNumbers[count], "ErpCustomerCode", string.IsNullOrEmpty(erpCustomerCode) ? account.ErpCustomerCode : erpCustomerCode);
                        this.gridView.RefreshRowCell(accountSumIndexNumbers[count], this.gridView.Columns["ErpBankCode"]);
                        this.gridView.RefreshRowCell(accountSumIndexNumbers[count], this.gridView.Columns["ErpCustomerCode"]);
                        this.gridView.RefreshRowCell(accountSumIndexNumbers[count], this.gridView.Columns["TransactionSlipSettings"]);
                    }

                    count++;
                }

                // Row handles are walked from 0 upward until IsValidRowHandle fails.
                int rowHandle = 0;
                bool visibleOffsetColumns = false;
                // With the filter cleared, this scans every row, not only the selected ones. The
                // bank accounting code column is shown if any row is PerDiem.
                while (this.gridView.IsValidRowHandle(rowHandle))
                {
                    if (Convert.ToInt32(this.gridView.GetRowCellValue(rowHandle, "VoucherType")) == (int)TransactionVoucherType.PerDiem)
                    {
                        visibleOffsetColumns = true;
                    }
                    rowHandle++;
                }

                if (visibleOffsetColumns)
                {
                    this.colBankAccountingCode.Visible = true;
                }
                else this.colBankAccountingCode.Visible = false;

                // When the slip type is not CreditCardSlip, both counts are 0. They equal
                // accountSummaryData.Count only for an empty list. With an empty list both flags
                // are true, and the success message still shows.
                bool isAllDebit = accountSummaryData.FindAll(x => changeSlipTypeVM.SlipType == TransactionVoucherType.CreditCardSlip && x.DebitOrCredit == "B").Count == accountSummaryData.Count;
                bool isAllCredit = accountSummaryData.FindAll(x => changeSlipTypeVM.SlipType == TransactionVoucherType.CreditCardSlip && x.DebitOrCredit == "A").Count == accountSummaryData.Count;
                string message = string.Empty;

                // CreditCardSlip with only "B" rows gives the full success message, and only "A" rows
                // gives no message. A mix gives the message that names only the changed rows.
                if (changeSlipTypeVM.SlipType != TransactionVoucherType.CreditCardSlip || isAllDebit)
                    message = "Seçilen kayıtların fiş türü başarıyla değiştirilmiştir.";
                else if (isAllCredit)
                    message = string.Empty;
                else message = "\"Borç\" durumunda olan kayıtların fiş türü başarıyla değiştirilmiştir.";

                // The filter is restored only after every cell write, so the rows the filter hides
                // are decided by the new values.
                this.gridView.ActiveFilterString = gridColumnFilter;
                // An empty message is passed as null, so the loading screen closes without showing
                // any text.
                ProcessHelper.LoadingScreen.HideScreen(string.IsNullOrEmpty(message) ? null : message);
            }
        }

        /// <summary>
        /// Both date editors share one not-blank rule on dxValidationProvider1, with Critical
        /// severity.
        /// </summary>
        private void SetInitialDateValidation()
        {
            ConditionValidationRule notEmptyValidationRule = new ConditionValidationRule();
            notEmptyValidationRule.ConditionOperator = ConditionOperator.IsNotBlank;
            notEmptyValidationRule.ErrorText = "Başlangıç ve bitiş tarihi girişi zorunludur.";
            notEmptyValidationRule.ErrorType = ErrorType.Critical;
            dxValidationProvider1.SetValidationRule(dtStart, notEmptyValidationRule);
            dxValidationProvider1.SetValidationRule(dtEnd, notEmptyValidationRule);
        }

        /// <summary>
        /// The rule is built from the dates currently in the editors, so it must be rebuilt before
        /// each validation; GetDataButton_Click does this before ValidateDateRangeRule. Example: 1
        /// January to 31 July spans 211 days, which is over 180, so the error text is set.
        /// TotalDays includes fractions of a day, so 180.5 days also counts as over the limit.
        /// </summary>
        private void SetDateRangeValidationRule()
        {
            TimeSpan dateRange = dtEnd.DateTime - dtStart.DateTime;

            DateRangeValidationRule dateRangeValidationRule = new DateRangeValidationRule();

            if (dateRange.TotalDays > 180)
            {
                dateRangeValidationRule.ErrorText = "Başlangıç - bitiş tarih aralığı 6 aydan fazla seçilemez";
                dateRangeValidationRule.Value1 = dtStart.DateTime;
                dateRangeValidationRule.Value2 = dtEnd.DateTime;
                dxValidationProvider3.SetValidationRule(dtEnd, dateRangeValidationRule);
            }
            else
            {
                dateRangeValidationRule.ErrorText = "";
                dateRangeValidationRule.Value1 = dtStart.DateTime;
                dateRangeValidationRule.Value2 = dtEnd.DateTime;
                dxValidationProvider3.SetValidationRule(dtEnd, dateRangeValidationRule);
            }
        }

        /// <summary>
        /// The &amp;&amp; chain short-circuits. If provider 1 fails, providers 2 and 3 are not
        /// validated, and their errors are not shown on that click.
        /// </summary>
        private bool ValidateDateRangeRule()
        {
            if (dxValidationProvider1.Validate() && dxValidationProvider2.Validate() && dxValidationProvider3.Validate())
                return true;

            return false;
        }

        /// <summary>
        /// Turns a voucher type and debit/credit flag into a SQL fragment that starts with AND,
        /// meant to be appended to an existing WHERE clause. For RemittalOrEft, only "A" gives
        /// TRCODE = 3; any other value, including null, gives 4. Types not listed return an empty
        /// string, so nothing is appended.
        /// </summary>
        private static string GetWhereCondition(int voucherType, string debitOrCredit)
        {
            switch ((TransactionVoucherType)voucherType)
            {
                case TransactionVoucherType.RemittalOrEft:
                    if (debitOrCredit == "A")
                        return "AND TRCODE = 3";

                    return "AND TRCODE = 4";

                case TransactionVoucherType.Virement:
                    return "AND TRCODE = 2";

                case TransactionVoucherType.BankTransaction:
                    return "AND TRCODE = 1";
            }

            return string.Empty;
        }

        /// <summary>
        /// Walks data row handles 0 to DataRowCount - 1 and adds each Ready row to the selection.
        /// Rows already selected stay selected, because the selection is not cleared first.
        /// </summary>
        private void SelectRegistrableData()
        {
            for (int i = 0; i < this.gridView.DataRowCount; i++)
            {
                if (this.gridView.GetRowCellValue(i, "Status")?.ToString() == EnumHelper.GetDescription(DataStatus.Ready))
                {
                    this.gridView.SelectRow(i);
                }
            }
        }

        /// <summary>
        /// Save is enabled as soon as one selected row has Ready status; the loop stops at the
        /// first match. With no selection, the button is disabled.
        /// </summary>
        private void EnableSaveButton()
        {
            bool isActive = false;
            foreach (int selectedIndex in this.gridView.GetSelectedRows())
            {
                if (this.gridView.GetRowCellValue(selectedIndex, "Status").ToString() == EnumHelper.GetDescription(DataStatus.Ready))
                {
                    isActive = true;
                    break;
                }
            }
            saveButton.Enabled = isActive;
        }

        /// <summary>
        /// Any selection enables the button, even when ChangeSlipType would skip every selected
        /// row.
        /// </summary>
        private void EnableButtonIfSomethingSelected()
        {
            bool isActive = false;
            if (this.gridView.SelectedRowsCount > 0)
                isActive = true;

            changeSlipTypeButton.Enabled = isActive;
        }

        /// <summary>
        /// Negative handles are not data rows, so they are ignored. Only edits to the listed ERP
        /// fields trigger a recompute. Status and MissingField are not in the list, so the writes
        /// below do not re-enter this branch.
        /// </summary>
        private void GridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.RowHandle < 0)
                return;

            if (e.Column.FieldName == "ErpBankCode" || e.Column.FieldName == "ErpCustomerCode" || e.Column.FieldName == "ErpCheckBillNo" || e.Column.FieldName == "AccountingCode" || e.Column.FieldName == "ErpCreditCardNo" || e.Column.FieldName == "ErpSafeDepositCode" || e.Column.FieldName == "ProjectCode" || e.Column.FieldName == "PlasiyerCode" || e.Column.FieldName == "MuhRefCode" || e.Column.FieldName == "BankAccountingCode")
            {
                int voucherType = Convert.ToInt32(this.gridView.GetRowCellValue(e.RowHandle, "VoucherType"));
                string erpBankCode = this.gridView.GetRowCellValue(e.RowHandle, "ErpBankCode")?.ToString();
                string erpCustomerCode = this.gridView.GetRowCellValue(e.RowHandle, "ErpCustomerCode")?.ToString();
                string erpCheckBillNo = this.gridView.GetRowCellValue(e.RowHandle, "ErpCheckBillNo")?.ToString();
                string erpAccountingCode = this.gridView.GetRowCellValue(e.RowHandle, "AccountingCode")?.ToString();
                string erpCreditCardNo = this.gridView.GetRowCellValue(e.RowHandle, "ErpCreditCardNo")?.ToString();
                string erpSafeDepositCode = this.gridView.GetRowCellValue(e.RowHandle, "ErpSafeDepositCode")?.ToString();
                string projectCode = this.gridView.GetRowCellValue(e.RowHandle, "ProjectCode")?.ToString();
                string plasiyerCode = this.gridView.GetRowCellValue(e.RowHandle, "PlasiyerCode")?.ToString();
                string accountingReferenceCode = this.gridView.GetRowCellValue(e.RowHandle, "MuhRefCode")?.ToString();
                // An empty cell yields 0 here, because Convert.ToInt32 of a null string returns 0
                // and a failed TryParse leaves 0.
                int oppositeCurrencyType = Convert.ToInt32(this.gridView.GetRowCellValue(e.RowHandle, "OppositeCurrType")?.ToString());
                double.TryParse(this.gridView.GetRowCellValue(e.RowHandle, "OppositeCurrAmount")?.ToString(), out double oppositeCurrencyAmount);

                string bankAccountingCode = this.gridView.GetRowCellValue(e.RowHandle, "BankAccountingCode")?.ToString();
                string missingField;

                var accountSummary = (NetsisAccountSummaryData)this.gridView.GetRow(e.RowHandle);
                // The stored voucher status is looked up by the row's UniqueId. The status text is
                // told whether that record is NonTransferable.
                var dataStatus = ProcessHelper.VoucherTypeTable.GetVoucherStatus(accountSummary.UniqueId);

                // GetSummaryStatusText returns the new status text and sets missingField through
                // its out parameter, which is written to its own column next.
                this.gridView.SetRowCellValue(e.RowHandle, "Status",
                    GetSummaryStatusText(voucherType, erpBankCode, erpCustomerCode, erpCheckBillNo,
                        erpAccountingCode, erpCreditCardNo, erpSafeDepositCode, projectCode, plasiyerCode,
                        accountingReferenceCode, out missingField, dataStatus == (int)DataStatus.NonTransferable, accountSummary
                    , bankAccountingCode));

                this.gridView.SetRowCellValue(e.RowHandle, "MissingField", missingField);

                // Status may have moved into or out of Ready, so the save button is
                // re-evaluated.
                EnableSaveButton();
            }
        }

        /// <summary>
        /// Records whether the grid was out of its default state when it was clicked. The flag is
        /// read by code outside these methods.
        /// </summary>
        private void GridView_Click(object sender, EventArgs e)
        {
            if (!this.gridView.IsDefaultState)
                IsHeaderClicked = true;
            else IsHeaderClicked = false;
        }

        /// <summary>
        /// Validates the dates, resolves the selected account, fetches its transactions, and binds
        /// them. Any exception is logged and replaced with a generic message.
        /// </summary>
        private void GetDataButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The range rule must be rebuilt from the current dates before validating;
                // otherwise a stale range would be checked.
                SetDateRangeValidationRule();

                if (!ValidateDateRangeRule())
                    return;

                var tmpAccountInfo = _accountInfo;
                // First throws when no account matches both the selected IBAN and bank name. The
                // catch below then shows the generic error message.
                _accountInfo = this._accountInformationList.First(x => x.Iban == this.accountSelectorComboBox.Text && x.BankName == this.bankSelectorComboBox.Text);

                // The ERP match check runs only when both the bank code and the account id are not
                // "0". The load stops only when neither the account number nor the IBAN matches.
                if (_accountInfo.BankCode != "0" && _accountInfo.AccountId != "0")
                {
                    var isAccountNoMatchedWithBankAccount = ProcessHelper.ControlAccountNo(_accountInfo.AccountNo, _accountInfo.Currency);

                    var isIbanMatchedWithBankAccount = ProcessHelper.ControlIban(_accountInfo.Iban, _accountInfo.Currency);

                    if (isIbanMatchedWithBankAccount == false && isAccountNoMatchedWithBankAccount == false)
                    {
                        InfoMessage.Show("Seçmiş olduğunuz hesaba ait IBAN veya Hesap Numarası tanımı ERP banka hesapları arasında bulunamamıştır. Banka hesap kartlarını kontrolü sonrasında işleminize devam edebilirsiniz.");
                        return;
                    }
                }

                // For accounts with a "0" bank code or account id, the bank name and IBAN columns
                // are shown at position 2. Otherwise they are hidden.
                if (_accountInfo.BankCode == "0" || _accountInfo.AccountId == "0")
                {
                    colAccountBankName.Visible = colAccountIban.Visible = true;
                    colAccountBankName.VisibleIndex = colAccountIban.VisibleIndex = 2;
                }
                else
                {
                    colAccountBankName.Visible = colAccountIban.Visible = false;
                }

                // The loading screen is shown only after the checks above, so their early returns
                // have nothing to hide.
                ProcessHelper.LoadingScreen.ShowScreen();


                this._bankAccountTransactionRequest.StartDate = this.dtStart.DateTime.ToString("yyyy-MM-dd");
                this._bankAccountTransactionRequest.EndDate = this.dtEnd.DateTime.ToString("yyyy-MM-dd");
                this._bankAccountTransactionRequest.Iban = _accountInfo.Iban;
                this._bankAccountTransactionRequest.AccountId = _accountInfo.AccountId;
                this._bankAccountTransactionRequest.BankId = _accountInfo.BankId;
                this._bankAccountTransactionRequest.IsAllTime = false;

                // .Result blocks the UI thread until the call finishes. A failure arrives as an
                // AggregateException, which the catch below handles.
                var bankTransactionComposedResponse = FintechEhoCloudService.GetBankAccountTransactions(this._bankAccountTransactionRequest).Result;


                // An "IdmError" response refreshes the dashboard through the callback and closes
                // this form without binding any data.
                if (bankTransactionComposedResponse?.ErrorMessage == "IdmError")
                {
                    _refreshDashboard.Invoke();
                    this.Close();
                    return;
                }

                this._bankAccountTransactionResponse = bankTransactionComposedResponse?.Transactions;
                // A null here covers both a missing response and a response without Transactions.
                if (_bankAccountTransactionResponse == null)
                {
                    ProcessHelper.LoadingScreen.HideScreen();
                    InfoMessage.Show("İşleminizi gerçekleştiremiyoruz. Lütfen daha sonra tekrar deneyiniz. ");
                    return;
                }

                // Exchange rates are fetched for the span from the earliest to the latest
                // transaction time. With zero transactions the call is skipped, and _exchanges
                // keeps whatever value it already had.
                if (_bankAccountTransactionResponse.Count > 0)
                {
                    this._exchanges = FintechEhoCloudService
                        .GetExchanges(_bankAccountTransactionResponse.Min(p => p.Time),
                            _bankAccountTransactionResponse.Max(p => p.Time));
                }

                BindDataToTable(this._bankAccountTransactionResponse);
                ProcessHelper.LoadingScreen.HideScreen();
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, tagged with this handler's name. The user sees a
                // fixed message instead of the exception text.
                ProcessHelper.Log.Write(ex.StackTrace, LogStatus.Error, "GetDataButton_Click");
                ProcessHelper.LoadingScreen.HideScreen();

                InfoMessage.Show("İşleminizi gerçekleştiremiyoruz. Lütfen bizimle iletişime geçiniz. ");
            }
        }
    }
}
