using System.ComponentModel;

namespace eLogoBanking.Common.Models.Enums
{
    /// <summary>
    /// Slip (voucher) type of a bank transaction. Aliases share one value; the first member of a
    /// value carries the Description (the slip menu text).
    /// </summary>
    public enum TransactionVoucherType
    {
        [Description("Havale/EFT Fişi")]
        RemittalOrEft = 1,
        Remittal = 1,
        EFT = 1,
        Havale = 1,
        BankaTransferi = 1,

        [Description("Virman Fişi")]
        Virement = 2,
        Eft = 2,
        Transfer = 2,
        OdemeEmri = 2,

        [Description("Banka İşlem Fişi")]
        BankTransaction = 3,
        BSMV = 3,
        Masraf = 3,
        Dekont = 3,
        Banka_Giris_Cikis_Fisi = 3,

        [Description("Çek Tahsil/Ödeme Fişi")]
        CheckTransaction = 4,
        CheckCollection = 4,
        Cheque = 4,
        Cek = 4,
        CheckBill = 4,
        FaturaTahsilati = 4,

        [Description("Senet Tahsil/Ödeme Fişi")]
        BillTransaction = 5,
        CheckPayment = 5,
        Bill = 5,
        Senet = 5,
        FaturaOdemesi = 5,

        [Description("Kredi Kartı Fişi")]
        PersonalPos = 6,
        PerDiemBank = 6,
        CreditCardSlip = 6,
        CreditCardDekont = 6,
        Maas = 6,
        KrediKarti = 6,

        [Description("Kasa İşlem Fişi")]
        BankPos = 7,
        SafeDeposit = 7,
        Kasa = 7,
        Türk_Lirası_Kasaları = 7,
        PosDekontu = 7,

        [Description("Yevmiye Fişi")]
        DayWages = 10,
        PerDiem = 10,
        BankExpense = 10,
        ChangedSlipType = 10,
        Yevmiye_Fisi = 10,
        ParaTransferi = 10
    }
}
