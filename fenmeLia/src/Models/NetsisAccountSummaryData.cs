/*
 * Holds one bank transaction row, both as shown in the account summary grid and as passed to the
 * voucher writers, which read its own account, counter codes, amounts and currency rate. Amount is
 * signed and Currency names its currency. The computed properties format amounts for display,
 * derive the voucher direction from Type and give the slip type text from VoucherType.
 */
using System;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Utility;

namespace fenmeLia.Models
{
    /// <summary>
    /// One row of the account summary grid: a bank transaction with the ERP codes matched to it.
    /// Strings start empty, never null.
    /// </summary>
    public class NetsisAccountSummaryData
    {
        /// <summary>
        /// Strings start as "" so display and SQL parameters need no null check, though a setter
        /// can still store null.
        /// </summary>
        public string AccountBankCode { get; set; } = "";
        public string AccountBankId { get; set; } = "";
        public string AccountBankName { get; set; } = "";
        public string AccountCurrency { get; set; } = "";
        public string AccountIban { get; set; } = "";
        public string AccountId { get; set; } = "";
        public string AccountNumber { get; set; } = "";
        public string AccountingCode { get; set; } = "";
        /// <summary>Signed: debit rows carry negative amounts.</summary>
        public double Amount { get; set; }
        public double Balance { get; set; }
        public string BankAccountingCode { get; set; } = "";
        public bool BankCodeManual { get; set; }
        public string BankDekontNo { get; set; } = "";
        public string Currency { get; set; } = "";
        /// <summary>
        /// TL per unit of Currency; RowAmounts requires it to be above zero for every non-TL row,
        /// e.g. 30 turns 100 USD into 3000 TL.
        /// </summary>
        public double? CurrencyRate { get; set; }
        public bool CustomerCodeManual { get; set; }
        public DateTime Date { get; set; }
        public string DebtorIban { get; set; } = "";
        public string DekontNo { get; set; } = "";
        public string DekontSeriNo { get; set; } = "";
        public string Description { get; set; } = "";
        /// <summary>
        /// Counter bank account of a transfer, or the bank side of a safe slip, where an empty
        /// value means the own NetHesCode.
        /// </summary>
        public string ErpBankCode { get; set; } = "";
        /// <summary>
        /// Paper numbers separated by ';'; CekSenetFisiOlustur trims them and drops blanks and
        /// repeats.
        /// </summary>
        public string ErpCheckBillNo { get; set; } = "";
        public string ErpCreditCardNo { get; set; } = "";
        /// <summary>
        /// Counter account of a type 1 transfer; when it is set it takes precedence over
        /// ErpBankCode.
        /// </summary>
        public string ErpCustomerCode { get; set; } = "";
        public string ErpFicheNo { get; set; } = "";
        public string ErpSafeDepositCode { get; set; } = "";
        /// <summary>
        /// Voucher text; when it is set it takes precedence over Description and over a group's
        /// shared text.
        /// </summary>
        public string GeneralExplanation { get; set; } = "";
        public bool HasVoucherTypeChanged { get; set; }
        public bool IsNonTransferable { get; set; }
        /// <summary>Comma-separated grid field names of the missing codes.</summary>
        public string MissingField { get; set; } = "";
        public string MuhRefCode { get; set; } = "";
        public string NetBankCode { get; set; } = "";
        /// <summary>
        /// The row's own ERP bank account; every writer except the journal slip requires it to
        /// exist in BNKHESSABIT.
        /// </summary>
        public string NetHesCode { get; set; } = "";
        public string OppositeCurr { get; set; } = "";
        /// <summary>
        /// Holds the opposite currency's rate in TL, not an amount: a transfer divides the TL
        /// amount by it, e.g. 3000 / 30 = 100.
        /// </summary>
        public double? OppositeCurrAmount { get; set; }
        /// <summary>
        /// ERP currency number of the counter side; 0 is TL, and a value equal to the row's
        /// currency reuses the row's foreign amount.
        /// </summary>
        public int OppositeCurrType { get; set; }
        public bool OppositeCurrencyCanChange { get; set; }
        public string OppositeIdOrTaxNumber { get; set; } = "";
        public string PlasiyerCode { get; set; } = "";
        public string ProcessType { get; set; } = "";
        public string ProjectCode { get; set; } = "";
        public string ReceiverAccountIban { get; set; } = "";
        public string ReceiverAccountNo { get; set; } = "";
        public string ReceiverBankBranchCode { get; set; } = "";
        public string ReceiverBankCode { get; set; } = "";
        public string ReceiverBranchCode { get; set; } = "";
        public string ReceiverIban { get; set; } = "";
        /// <summary>Grid row handle.</summary>
        public int SelectedIndex { get; set; }
        /// <summary>Description text of a DataStatus value.</summary>
        public string Status { get; set; } = "";
        public string TransactionCode { get; set; } = "";
        public TransactionSlipSetting TransactionSlipSettings { get; set; }
        /// <summary>"Credit"/"Alacak" for incoming transactions.</summary>
        public string Type { get; set; } = "";
        public string UniqueId { get; set; } = "";
        /// <summary>A TransactionVoucherType number.</summary>
        public int VoucherType { get; set; }
        public string TransactionResult { get; set; } = "";

        /// <summary>"A" (credit) or "B" (debit).</summary>
        public string DebitOrCredit
        {
            // Any Type other than the two credit words, including "", counts as debit.
            get { return Type == "Credit" || Type == "Alacak" ? "A" : "B"; }
        }

        public string StringAmount
        {
            // Formatted with the current culture, and a debit row shows its minus sign, e.g.
            // -1234.5 becomes "-1,234.50 USD" under an English culture.
            get { return Amount.ToString("#,##0.00") + " " + Currency; }
        }

        public string StringBalance
        {
            get { return Balance.ToString("#,##0.00") + " " + Currency; }
        }

        public string FicheType
        {
            // A number with no named member shows as the number itself.
            get { return EnumHelper.GetDescription((TransactionVoucherType)VoucherType); }
        }
    }
}
