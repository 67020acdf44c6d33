/*
 * Plain data classes for records on the ERP side: the ERP bank account matched to a statement
 * account, plus saved bank slip, safe slip, journal slip and dekont lines. Every member is a
 * public auto-property with no logic, so values are only carried here and are never checked or
 * converted. Wherever they appear, amounts are doubles and currency types are ints, while the
 * account, customer, project and reference codes are strings.
 */
namespace eLogoBanking.Common.Models.Netsis
{
    /// <summary>The ERP bank account matched to a statement account.</summary>
    public class NetHesModel
    {
        /// <summary>
        /// No format check is applied here, and a missing code stays null.
        /// </summary>
        public string NetHesCode { get; set; }
        public string NetBankCode { get; set; }
    }

    /// <summary>A saved ERP bank slip line.</summary>
    public class BankLogTraDetail
    {
        /// <summary>0 customer, 1/2 bank.</summary>
        public int IslemTipi { get; set; }
        public string KarsiHesKod { get; set; }
        public string PlasiyerKodu { get; set; }
        public string MuhRefKod { get; set; }
        public string ProjeKodu { get; set; }
        /// <summary>
        /// DekontNo is a string here, unlike DekoTra.FisNo, which is an int.
        /// </summary>
        public string DekontNo { get; set; }
        public double Tutar { get; set; }
        public int DovizTipi { get; set; }
        public double DOVIZTUTAR { get; set; }
        public int KARSIDOVIZTIPI { get; set; }
        public double KARSIDOVIZTUTAR { get; set; }
    }

    /// <summary>A saved ERP safe (kasa) slip line.</summary>
    public class KasaFisModel
    {
        public string KSMAS_KOD { get; set; }
        public string KOD { get; set; }
        public string PLASIYER_KODU { get; set; }
        public string PROJE_KODU { get; set; }
        public string REFKOD { get; set; }
        /// <summary>
        /// DOVIZTIPI holds the currency as an int type code, not as a currency name.
        /// </summary>
        public int DOVIZTIPI { get; set; }
        public double TUTAR { get; set; }
        public double DOVIZTUTAR { get; set; }
    }

    /// <summary>A saved ERP journal slip.</summary>
    public class PerDiemModel
    {
        public string AccountingCode { get; set; }
        public string BankAccountingCode { get; set; }
        public string ProjectCode { get; set; }
        public string RefCode { get; set; }
        /// <summary>
        /// CurrencyType is an int code, and Total and CurrencyTotal are doubles, so amounts carry
        /// binary floating-point rounding.
        /// </summary>
        public int CurrencyType { get; set; }
        public double Total { get; set; }
        public double CurrencyTotal { get; set; }
    }

    /// <summary>A saved ERP dekont line.</summary>
    public class DekoTra
    {
        public string CM { get; set; }
        public string Kod { get; set; }
        public string ProjeKodu { get; set; }
        public string PlasiyerKodu { get; set; }
        public string MuhRefKodu { get; set; }
        /// <summary>
        /// FisNo is an int, so only a purely numeric slip number fits here.
        /// </summary>
        public int FisNo { get; set; }
        public int DOVTIP { get; set; }
        public double TUTAR { get; set; }
        public double DOVTUT { get; set; }
    }
}
