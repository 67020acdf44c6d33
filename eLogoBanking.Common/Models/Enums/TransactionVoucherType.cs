using System.ComponentModel;

namespace eLogoBanking.Common.Models.Enums
{
    /// <summary>
    /// Slip (voucher) type of a bank transaction; the Description is the slip menu text.
    /// </summary>
    public enum TransactionVoucherType
    {
        [Description("Havale/EFT Fişi")]
        RemittalOrEft = 1,

        [Description("Virman Fişi")]
        Virement = 2,

        [Description("Banka İşlem Fişi")]
        BankTransaction = 3,

        [Description("Çek Tahsil/Ödeme Fişi")]
        CheckTransaction = 4,

        [Description("Senet Tahsil/Ödeme Fişi")]
        BillTransaction = 5,

        [Description("Kredi Kartı Fişi")]
        CreditCardSlip = 6,

        [Description("Kasa İşlem Fişi")]
        SafeDeposit = 7,

        [Description("Yevmiye Fişi")]
        PerDiem = 10
    }
}
