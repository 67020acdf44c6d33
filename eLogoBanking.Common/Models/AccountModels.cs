using System;
using System.Collections.Generic;
using eLogoBanking.Common.Models.Enums;

namespace eLogoBanking.Common.Models
{
    /// <summary>A bank account of the firm as the cloud service knows it.</summary>
    public class AccountInformation
    {
        public string AccountId { get; set; }
        public string AccountNo { get; set; }
        public string BankCode { get; set; }
        public string BankId { get; set; }
        public string BankName { get; set; }
        public string Currency { get; set; }
        public string Iban { get; set; }
        public string IdmToken { get; set; }
        public string TenantId { get; set; }
    }

    /// <summary>Query for the transactions of one account (or all accounts).</summary>
    public class BankAccountTransactionRequest
    {
        public string AccountId { get; set; }
        public string BankId { get; set; }
        public string Iban { get; set; }
        /// <summary>yyyy-MM-dd</summary>
        public string StartDate { get; set; }
        /// <summary>yyyy-MM-dd</summary>
        public string EndDate { get; set; }
        public bool IsAllTime { get; set; }
    }

    /// <summary>One bank-account transaction returned by the cloud service.</summary>
    public class BankAccountTransactionResponse
    {
        public string Id { get; set; }
        public string AccountId { get; set; }
        public string AccountBankCode { get; set; }
        public string AccountBankName { get; set; }
        public string AccountCurrency { get; set; }
        public string AccountIban { get; set; }
        public string AccountNumber { get; set; }
        public string IntegrationDefinitionId { get; set; }
        public DateTime Time { get; set; }
        public string Type { get; set; }
        public string TransactionType { get; set; }
        public double Amount { get; set; }
        public double NetBalance { get; set; }
        public string CurrencyCode { get; set; }
        public string Description { get; set; }
        public string DocumetNumber { get; set; }
        public string ChequePnoteNumber { get; set; }
        public string OppositeAccountNumber { get; set; }
        public string OppositeBankCode { get; set; }
        public string OppositeBranchCode { get; set; }
        public string OppositeIban { get; set; }
        public string OppositeIdOrTaxNumber { get; set; }
        public string RuleId { get; set; }
        public TransactionVoucherType TransactionVoucherType { get; set; }
        public TransactionVoucherType TransactionOldVoucherType { get; set; }
    }

    /// <summary>Result of the transaction query; ErrorMessage is set on failure.</summary>
    public class BankTransactionComposedResponse
    {
        public string ErrorMessage { get; set; }
        public List<BankAccountTransactionResponse> Transactions { get; set; }
    }

    /// <summary>Request for the receipt PDF of one transaction.</summary>
    public class TransactionDocumentPdfRequest
    {
        public string AccountId { get; set; }
        public string BankId { get; set; }
        public string DocumentNumber { get; set; }
        public string IdmToken { get; set; }
        public string TenantId { get; set; }
    }

    /// <summary>Receipt PDFs, one byte array per document.</summary>
    public class TransactionDocumentPdfResponse
    {
        public byte[][] ByteData { get; set; }
    }

    /// <summary>Result of the receipt request; ErrorMessage is set on failure.</summary>
    public class TransactionDocumentPdfComposedResponse
    {
        public string ErrorMessage { get; set; }
        public TransactionDocumentPdfResponse Response { get; set; }
    }
}
