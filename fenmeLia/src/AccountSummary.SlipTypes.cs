/*
 * These members of the AccountSummary class work out whether account summary rows are ready for
 * transfer, and they change a row's voucher type. GetSummaryStatusText checks the codes each
 * voucher type needs, plus the grid columns shown for project, plasiyer and MuhRef. It returns the
 * Ready, Missing or NonTransferable description and a comma-joined list of the empty field names.
 * Each ChangeSlipTypeTo method walks its items and writes to gridView row indexNumbers[i] for the
 * i-th item, so both must be in the same order and the index list must be at least as long. Each
 * one sets VoucherType and HasVoucherTypeChanged, clears or looks up codes through ProcessHelper,
 * writes the cells and refreshes the row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using eLogoBanking.Common;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Utility;
using fenmeLia.Models;
using fenmeLia.Process;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetOpenX50;
using NetSisParaBelge = NetOpenX50.TParaBelge;
using NAF.Logging;
using fenmeLia.Settings;
using eLogoBanking.Common.DataAccess;

namespace fenmeLia
{
    public partial class AccountSummary
    {

        /// <summary>
        /// Returns the display text of a DataStatus value and reports, through MissingField, the
        /// names of the required fields that are empty. Voucher types without a branch below never
        /// set isComplete, so they always come back Missing; the later checks can only lower the
        /// result, never raise it.
        /// </summary>
        public  string GetSummaryStatusText(int voucherType, string erpBankCode, string erpCustomerCode, string erpCheckBillNo, string accountingCode, string creditcardNo, string erpSafeDepositCode, string projeKod, string PlasiyerCode, string muhRefKod, out string MissingField, bool isNonTransferable, NetsisAccountSummaryData netsisAccountSummaryData, string bankAccountingCode)
        {
            // Only the voucher-type branches below set this to true, and the later checks only set
            // it to false.
            var isComplete = false;
            // The out parameter is given its value before any return, so callers get an empty
            // string both for NonTransferable rows and for rows with nothing missing.
            MissingField = "";
            // A non-transferable row is NonTransferable no matter what codes it has, and MissingField
            // stays empty.
            if (isNonTransferable)
                return EnumHelper.GetDescription(DataStatus.NonTransferable);

            // The int is cast without a range check. A value that matches no branch still goes
            // through the column and opposite-currency checks, but it can only end up Missing.
            var type = (TransactionVoucherType)voucherType;
            if (type == TransactionVoucherType.Virement)
            {
                isComplete = !string.IsNullOrEmpty(erpBankCode);
                if (string.IsNullOrEmpty(erpBankCode))
                    MissingField = "ErpBankCode";
            }
            else if (type == TransactionVoucherType.RemittalOrEft)
            {
                // Either code is enough for RemittalOrEft. MissingField is only filled when both are
                // empty, which gives "ErpCustomerCode,ErpBankCode".
                isComplete = !string.IsNullOrEmpty(erpCustomerCode) || !string.IsNullOrEmpty(erpBankCode);
                if (!isComplete)
                {
                    if (string.IsNullOrEmpty(erpCustomerCode))
                        MissingField = "ErpCustomerCode";
                    if (string.IsNullOrEmpty(erpBankCode))
                        MissingField = MissingField + ",ErpBankCode";
                }

            }
            else if (type == TransactionVoucherType.CheckTransaction || type == TransactionVoucherType.BillTransaction)
            {
                // Check and bill rows need only a check/bill number, and they also skip the
                // project, plasiyer and MuhRef checks further down.
                isComplete = !string.IsNullOrEmpty(erpCheckBillNo);
                if (string.IsNullOrEmpty(erpCheckBillNo))
                    MissingField = "ErpCheckBillNo";

            }
            else if (type == TransactionVoucherType.BankTransaction || type == TransactionVoucherType.CreditCardSlip)
            {
                // Bank and credit card slips share one rule, which is a non-empty AccountingCode.
                isComplete = !string.IsNullOrEmpty(accountingCode);
                if (string.IsNullOrEmpty(accountingCode))
                    MissingField = "AccountingCode";
            }

            else if (type == TransactionVoucherType.SafeDeposit)
            {
                isComplete = !string.IsNullOrEmpty(erpSafeDepositCode);
                if (string.IsNullOrEmpty(erpSafeDepositCode))
                    MissingField = "ErpSafeDepositCode";

            }
            else if (type == TransactionVoucherType.PerDiem)
            {
                // PerDiem needs both accounting codes, unlike the single-code rules of the other
                // branches.
                isComplete = !string.IsNullOrEmpty(accountingCode) && !string.IsNullOrEmpty(bankAccountingCode);

                // A comma is added only when text is already present. Both codes empty gives
                // "AccountingCode,BankAccountingCode", and only the bank code empty gives
                // "BankAccountingCode".
                if (string.IsNullOrEmpty(accountingCode))
                    MissingField = MissingField + (string.IsNullOrEmpty(MissingField) ? "AccountingCode" : ",AccountingCode");
                if (string.IsNullOrEmpty(bankAccountingCode))
                    MissingField = MissingField + (string.IsNullOrEmpty(MissingField) ? "BankAccountingCode" : ",BankAccountingCode");

            }

            // Check and bill rows are exempt from every column-based requirement in this block.
            if (type != TransactionVoucherType.CheckTransaction && type != TransactionVoucherType.BillTransaction)
            {
                // A field is required only while its column is visible. The text appended here
                // always starts with a comma, so a Virement row that has a bank code but no
                // project code gives ",ProjectCode".
                if (colProjectCode.Visible && string.IsNullOrEmpty(projeKod))
                {
                    isComplete = false;
                    MissingField = MissingField + ",ProjectCode";
                }

                // PlasiyerCode is not required for PerDiem rows, even when its column is
                // shown.
                if (colPlasiyerCode.Visible && string.IsNullOrEmpty(PlasiyerCode) && type != TransactionVoucherType.PerDiem)
                {
                    isComplete = false;
                    MissingField = MissingField + ",PlasiyerCode";
                }


                // Like the project check, the MuhRef code is required only while colMuhRefCode is
                // visible, and its empty-field name is appended with a leading comma.
                if (colMuhRefCode.Visible && string.IsNullOrEmpty(muhRefKod))
                {
                    isComplete = false;
                    MissingField = MissingField + ",MuhRefCode";
                }
            }

            // netsisAccountSummaryData is dereferenced here for RemittalOrEft and Virement rows. The
            // opposite amount is required only when OppositeCurrType is nonzero, no amount is set,
            // and OppositeCurr differs from Currency.
            if ((type == TransactionVoucherType.RemittalOrEft || type == TransactionVoucherType.Virement) &&
                netsisAccountSummaryData.OppositeCurrType != 0 && !netsisAccountSummaryData.OppositeCurrAmount.HasValue
                    && netsisAccountSummaryData.OppositeCurr != netsisAccountSummaryData.Currency)
            {
                // This check runs after the column checks, so ",OppositeCurrAmount" is always the
                // last name in the list.
                isComplete = false;
                MissingField = MissingField + ",OppositeCurrAmount";
            }

            // Ready means a type branch found its code and no later check cleared isComplete;
            // otherwise the result is Missing.
            return isComplete
                ? EnumHelper.GetDescription(DataStatus.Ready)
                : EnumHelper.GetDescription(DataStatus.Missing);

        }

        /// <summary>
        /// The rows are re-typed to RemittalOrEft. A customer code and a bank code are each looked
        /// up from the receiver's IBAN, account number and description, and the bank lookup also
        /// uses the currency and the row's NetHesCode and NetBankCode. Status is set directly here;
        /// GetSummaryStatusText is not called.
        /// </summary>
        private void ChangeSlipTypeToRemittalOrEft(IEnumerable<NetsisAccountSummaryData> accountSummaries, List<int> indexNumbers)
        {
            int i = 0;
            foreach (var item in accountSummaries)
            {
                item.HasVoucherTypeChanged = true;
                item.VoucherType = (int)TransactionVoucherType.RemittalOrEft;
                item.ErpBankCode = string.Empty;
                item.ErpCustomerCode = string.Empty;
                // An existing DekontNo is kept, and BankDekontNo is used only when it is empty.
                item.DekontNo = string.IsNullOrEmpty(item.DekontNo) ? item.BankDekontNo : item.DekontNo;
                item.ErpCheckBillNo = string.Empty;
                string customerCode = ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo(item.ReceiverIban, item.ReceiverAccountNo, item.Description, TransactionVoucherType.RemittalOrEft);
                string bankCode = ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(item.ReceiverIban, item.ReceiverAccountNo, item.Currency, item.Description, TransactionVoucherType.RemittalOrEft, item.NetHesCode, item.NetBankCode);
                // Missing only when neither lookup matched; the item's codes then stay empty
                // from the clearing above.
                if (String.IsNullOrEmpty(customerCode) && String.IsNullOrEmpty(bankCode))
                {
                    gridView.SetRowCellValue(indexNumbers[i], "Status", EnumHelper.GetDescription(DataStatus.Missing));
                }
                else
                {
                    // When both lookups match, the customer code wins and the bank code is
                    // dropped, so at most one of the two is stored. For example, customer "C1" and
                    // bank "B1" give ErpCustomerCode "C1" and ErpBankCode "".
                    bankCode =
                        (!string.IsNullOrEmpty(bankCode) && !string.IsNullOrEmpty(customerCode))
                            ? string.Empty
                            : bankCode;
                    item.ErpCustomerCode = customerCode;
                    item.ErpBankCode = bankCode;
                    gridView.SetRowCellValue(indexNumbers[i], "Status", EnumHelper.GetDescription(DataStatus.Ready));
                }
                // These cells are written after the branch, so a Missing row also gets its cleared
                // codes written to the grid.
                gridView.SetRowCellValue(indexNumbers[i], "VoucherType", item.VoucherType);
                gridView.SetRowCellValue(indexNumbers[i], "ErpBankCode", item.ErpBankCode);
                gridView.SetRowCellValue(indexNumbers[i], "ErpCustomerCode", item.ErpCustomerCode);
                // The card, safe-deposit and accounting cells are cleared only in the grid; the
                // item's own properties of those names are left as they were.
                gridView.SetRowCellValue(indexNumbers[i], "ErpCreditCardNo", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "ErpSafeDepositCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "DekontNo", item.DekontNo);
                gridView.SetRowCellValue(indexNumbers[i], "ErpCheckBillNo", item.ErpCheckBillNo);
                gridView.SetRowCellValue(indexNumbers[i], "BankAccountingCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "AccountingCode", string.Empty);


                // The row is redrawn once, after all of its cell writes.
                gridView.RefreshRow(indexNumbers[i]);
                i++;
            }
        }

        /// <summary>
        /// Virement uses the bank lookup only. The row is Ready exactly when a bank code is
        /// found; project and other column checks are not applied here.
        /// </summary>
        private void ChangeSlipTypeToVirement(IEnumerable<NetsisAccountSummaryData> accountSummaries, List<int> indexNumbers)
        {
            // i counts the items in enumeration order, and each item is written to grid row
            // indexNumbers[i].
            int i = 0;
            foreach (var item in accountSummaries)
            {
                item.HasVoucherTypeChanged = true;
                item.VoucherType = (int)TransactionVoucherType.Virement;
                item.ErpCustomerCode = string.Empty;
                item.ErpBankCode = string.Empty;
                item.DekontNo = string.IsNullOrEmpty(item.DekontNo) ? item.BankDekontNo : item.DekontNo;
                item.ErpCheckBillNo = string.Empty;
                // The lookup uses the receiver's IBAN and account number, as in the RemittalOrEft
                // case, but no customer lookup is made.
                string bankCode = ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(item.ReceiverIban, item.ReceiverAccountNo, item.Currency, item.Description, TransactionVoucherType.Virement, item.NetHesCode, item.NetBankCode);
                if (string.IsNullOrEmpty(bankCode))
                {
                    gridView.SetRowCellValue(indexNumbers[i], "Status", EnumHelper.GetDescription(DataStatus.Missing));
                }
                else
                {
                    // The item takes the code only when the lookup found one; otherwise
                    // ErpBankCode stays empty from the clearing above.
                    item.ErpBankCode = bankCode;
                    gridView.SetRowCellValue(indexNumbers[i], "Status", EnumHelper.GetDescription(DataStatus.Ready));
                }
                gridView.SetRowCellValue(indexNumbers[i], "VoucherType", item.VoucherType);
                gridView.SetRowCellValue(indexNumbers[i], "ErpBankCode", item.ErpBankCode);
                gridView.SetRowCellValue(indexNumbers[i], "ErpCustomerCode", item.ErpCustomerCode);
                // The safe-deposit, card and accounting cells are cleared in the grid only, not on
                // the item.
                gridView.SetRowCellValue(indexNumbers[i], "ErpSafeDepositCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "ErpCreditCardNo", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "DekontNo", item.DekontNo);
                gridView.SetRowCellValue(indexNumbers[i], "ErpCheckBillNo", item.ErpCheckBillNo);
                gridView.SetRowCellValue(indexNumbers[i], "BankAccountingCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "AccountingCode", string.Empty);

                gridView.RefreshRow(indexNumbers[i]);
                i++;
            }
        }

        /// <summary>
        /// Switches rows to the bank slip without any code lookup. Status is set to Missing here,
        /// since both accounting code cells are emptied and the bank slip needs the accounting code.
        /// </summary>
        private void ChangeSlipTypeToBank(IEnumerable<NetsisAccountSummaryData> accountSummaries, List<int> indexNumbers)
        {
            // The index list is walked with a counter, and it must follow the same order as the
            // items.
            int i = 0;
            foreach (var item in accountSummaries)
            {
                item.HasVoucherTypeChanged = true;
                item.VoucherType = (int)TransactionVoucherType.BankTransaction;
                item.ErpBankCode = string.Empty;
                item.ErpCustomerCode = string.Empty;
                item.DekontNo = string.IsNullOrEmpty(item.DekontNo) ? item.BankDekontNo : item.DekontNo;
                item.ErpCheckBillNo = string.Empty;
                // The codes just cleared on the item are copied to the grid, so the cells and the
                // item agree for these two fields.
                gridView.SetRowCellValue(indexNumbers[i], "ErpCustomerCode", item.ErpCustomerCode);
                gridView.SetRowCellValue(indexNumbers[i], "ErpBankCode", item.ErpBankCode);
                gridView.SetRowCellValue(indexNumbers[i], "VoucherType", item.VoucherType);
                gridView.SetRowCellValue(indexNumbers[i], "ErpCreditCardNo", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "ErpSafeDepositCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "Status", EnumHelper.GetDescription(DataStatus.Missing));
                gridView.SetRowCellValue(indexNumbers[i], "DekontNo", item.DekontNo);
                gridView.SetRowCellValue(indexNumbers[i], "ErpCheckBillNo", item.ErpCheckBillNo);
                gridView.SetRowCellValue(indexNumbers[i], "BankAccountingCode", string.Empty);
                // AccountingCode is cleared in the grid but not on the item, so the item can keep
                // an older value while the cell is empty.
                gridView.SetRowCellValue(indexNumbers[i], "AccountingCode", string.Empty);

                gridView.RefreshRow(indexNumbers[i]);
                i++;
            }
        }

        /// <summary>
        /// Rows are re-typed to CheckTransaction or BillTransaction, and their ErpCheckBillNo cells
        /// are filled from ERP checks or bills matched by description. No status is set here, and
        /// the ERP codes on the item are not cleared.
        /// </summary>
        private void ChangeSlipTypeToCheckBill(List<NetsisAccountSummaryData> accountSummaries, List<int> indexNumbers, TransactionVoucherType voucherType)
        {
            int i = 0;
            foreach (var item in accountSummaries)
            {
                item.HasVoucherTypeChanged = true;
                item.VoucherType = (int)voucherType;
                // csMCEK is the default kept when voucherType is neither CheckTransaction nor
                // BillTransaction.
                var netsisCheckCloseType = TCekSenType.csMCEK;
                if (voucherType == TransactionVoucherType.CheckTransaction)
                {
                    // A Type of "Credit" or "Alacak" picks csMCEK. Any other value, including
                    // null, picks csBCEK.
                    netsisCheckCloseType = (item.Type == "Credit" || item.Type == "Alacak") ? TCekSenType.csMCEK : TCekSenType.csBCEK;
                }
                if (voucherType == TransactionVoucherType.BillTransaction)
                {
                    // The same Type test picks between csMSEN and csBSEN for bills.
                    netsisCheckCloseType = (item.Type == "Credit" || item.Type == "Alacak")
                        ? TCekSenType.csMSEN
                        : TCekSenType.csBSEN;
                }

                var checkBills = ProcessHelper.GetErpChecksByDescription(item.Description, netsisCheckCloseType);
                string checkNumbers = string.Empty;
                if (checkBills != null && checkBills.Count > 0)
                {
                    // Several matches are joined with ";", so two numbers "A1" and "A2" give
                    // "A1;A2". A null or empty result leaves an empty string.
                    checkNumbers = string.Join(";", checkBills.Select(s => s.CheckBillNo).ToList());
                }

                // The joined numbers go only to the grid cell; item.ErpCheckBillNo is not assigned
                // here.
                gridView.SetRowCellValue(indexNumbers[i], "ErpCheckBillNo", checkNumbers);
                gridView.SetRowCellValue(indexNumbers[i], "VoucherType", item.VoucherType);
                gridView.SetRowCellValue(indexNumbers[i], "ErpSafeDepositCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "ErpBankCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "ErpCustomerCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "ErpCreditCardNo", string.Empty);
                // DekontNo is emptied in the grid, whereas most of the other slip types keep the
                // value or fall back to BankDekontNo.
                gridView.SetRowCellValue(indexNumbers[i], "DekontNo", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "BankAccountingCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "AccountingCode", string.Empty);

                gridView.RefreshRow(indexNumbers[i]);
                i++;
            }
        }

        /// <summary>
        /// Rows are re-typed to the given card voucher type without any lookup and without setting
        /// Status. Rows whose DebitOrCredit is "A" are left unchanged.
        /// </summary>
        private void ChangeSlipTypeToCreditCard(List<NetsisAccountSummaryData> accountSummaries, List<int> indexNumbers, TransactionVoucherType voucherType)
        {
            int i = 0;
            foreach (var item in accountSummaries)
            {
                // A skipped row still advances i, which keeps each later item paired with its own
                // grid index.
                if (item.DebitOrCredit == "A")
                {
                    i++;
                    continue;
                }

                item.HasVoucherTypeChanged = true;
                item.VoucherType = (int)voucherType;
                item.DekontNo = string.IsNullOrEmpty(item.DekontNo) ? item.BankDekontNo : item.DekontNo;
                item.ErpCheckBillNo = string.Empty;
                // The ERP code cells are cleared only in the grid; item.ErpBankCode and
                // item.ErpCustomerCode are not reset here.
                gridView.SetRowCellValue(indexNumbers[i], "VoucherType", item.VoucherType);
                gridView.SetRowCellValue(indexNumbers[i], "ErpSafeDepositCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "ErpBankCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "ErpCustomerCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "ErpCreditCardNo", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "DekontNo", item.DekontNo);
                gridView.SetRowCellValue(indexNumbers[i], "ErpCheckBillNo", item.ErpCheckBillNo);
                gridView.SetRowCellValue(indexNumbers[i], "BankAccountingCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "AccountingCode", string.Empty);
                gridView.RefreshRow(indexNumbers[i]);
                i++;
            }
        }

        /// <summary>
        /// Rows are re-typed to a safe-deposit voucher. The bank code is looked up from the row's
        /// own account, meaning AccountIban, AccountNumber and AccountCurrency, rather than from
        /// the receiver.
        /// </summary>
        private void ChangeSlipTypeToSafeDeposit(List<NetsisAccountSummaryData> accountSummaries, List<int> indexNumbers, TransactionVoucherType voucherType)
        {
            int i = 0;
            foreach (var item in accountSummaries)
            {
                item.HasVoucherTypeChanged = true;
                item.VoucherType = (int)voucherType;
                // This overwrites any earlier bank code, even with an empty lookup result, and the
                // status below does not depend on it.
                item.ErpBankCode = ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(item.AccountIban, item.AccountNumber, item.AccountCurrency, item.Description, TransactionVoucherType.SafeDeposit, item.NetHesCode, item.NetBankCode);
                item.ErpCheckBillNo = string.Empty;
                // The existing ErpSafeDepositCode is kept and decides the status: empty gives
                // Missing, otherwise Ready.
                if (string.IsNullOrEmpty(item.ErpSafeDepositCode))
                {
                    gridView.SetRowCellValue(indexNumbers[i], "Status", EnumHelper.GetDescription(DataStatus.Missing));
                }
                else
                {
                    gridView.SetRowCellValue(indexNumbers[i], "Status", EnumHelper.GetDescription(DataStatus.Ready));
                }

                gridView.SetRowCellValue(indexNumbers[i], "VoucherType", item.VoucherType);
                gridView.SetRowCellValue(indexNumbers[i], "ErpBankCode", item.ErpBankCode);
                gridView.SetRowCellValue(indexNumbers[i], "ErpSafeDepositCode", item.ErpSafeDepositCode);
                gridView.SetRowCellValue(indexNumbers[i], "ErpCustomerCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "ErpCreditCardNo", string.Empty);
                // DekontNo is emptied in the grid only; item.DekontNo keeps its value.
                gridView.SetRowCellValue(indexNumbers[i], "DekontNo", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "ErpCheckBillNo", item.ErpCheckBillNo);
                gridView.SetRowCellValue(indexNumbers[i], "BankAccountingCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "AccountingCode", string.Empty);
                gridView.RefreshRow(indexNumbers[i]);
                i++;

            }
        }

        /// <summary>
        /// BankAccountingCode is matched from the row's own account and AccountingCode from the
        /// receiver, both with AccountCurrency. The row is Ready only when both are found.
        /// </summary>
        private void ChangeSlipTypeToPerDiem(List<NetsisAccountSummaryData> accountSummaries, List<int> indexNumbers, TransactionVoucherType voucherType)
        {
            int i = 0;
            foreach (var item in accountSummaries)
            {
                item.HasVoucherTypeChanged = true;
                item.VoucherType = (int)voucherType;
                // A lookup result is stored on the item even when it is empty, which replaces any
                // earlier accounting code.
                item.BankAccountingCode = ProcessHelper.GetMatchedAccountingCode(item.AccountIban, item.AccountNumber, item.AccountCurrency);
                item.AccountingCode = ProcessHelper.GetMatchedAccountingCode(item.ReceiverIban, item.ReceiverAccountNo, item.AccountCurrency);
                if (string.IsNullOrEmpty(item.AccountingCode) || string.IsNullOrEmpty(item.BankAccountingCode))
                {
                    gridView.SetRowCellValue(indexNumbers[i], "Status", EnumHelper.GetDescription(DataStatus.Missing));
                }
                else
                {
                    gridView.SetRowCellValue(indexNumbers[i], "Status", EnumHelper.GetDescription(DataStatus.Ready));
                }

                gridView.SetRowCellValue(indexNumbers[i], "VoucherType", item.VoucherType);
                // ProjectCode is written back unchanged from the item, so the cell matches the
                // item after the type change.
                gridView.SetRowCellValue(indexNumbers[i], "ProjectCode", item.ProjectCode);
                gridView.SetRowCellValue(indexNumbers[i], "BankAccountingCode", item.BankAccountingCode);
                gridView.SetRowCellValue(indexNumbers[i], "AccountingCode", item.AccountingCode);
                gridView.SetRowCellValue(indexNumbers[i], "ErpBankCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "ErpSafeDepositCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "ErpCustomerCode", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "ErpCreditCardNo", string.Empty);
                // The dekont and check/bill cells are cleared in the grid, but the item's DekontNo
                // and ErpCheckBillNo are not changed.
                gridView.SetRowCellValue(indexNumbers[i], "DekontNo", string.Empty);
                gridView.SetRowCellValue(indexNumbers[i], "ErpCheckBillNo", string.Empty);
                gridView.RefreshRow(indexNumbers[i]);
                i++;

            }
        }
    }
}
