namespace eLogoBanking.Common.Models
{
    /// <summary>An open cheque or bill of the ERP (or the dekont lines that closed one).</summary>
    public class CheckBillModel
    {
        public string CheckBillNo { get; set; }
        public double Amount { get; set; }
        public string Currency { get; set; }
        public string DovCinsi { get; set; }
        public double DovTutar { get; set; }
        public int DOVTIP { get; set; }
        public double DEKTUTAR { get; set; }
        public double DEKDOVTUT { get; set; }
        public string BankaKodu { get; set; }
        public string BorcCariKodu { get; set; }
        public string ScVerilenK { get; set; }
        public string VirmanHesapKodu { get; set; }
        public string PlasiyerCode { get; set; }
        public string ProjectCode { get; set; }
        public string MuhRefCode { get; set; }
    }

    /// <summary>ERP bank account (BNKHESSABIT) details.</summary>
    public class BnkHesSabitDetail
    {
        public int DovizTipi { get; set; }
    }

    /// <summary>ERP customer (CARISABIT) details.</summary>
    public class CariSabitDetail
    {
        public int DovizTipi { get; set; }
        /// <summary>"E" = foreign-currency customer.</summary>
        public string DovizliMi { get; set; }
    }

    /// <summary>An ERP money transfer already recorded (for the repeat check).</summary>
    public class NetsisTransferModel
    {
        /// <summary>yyyy-MM-dd 00:00:00.000</summary>
        public string Date { get; set; }
        public double Amount { get; set; }
        public int Curr { get; set; }
    }

    /// <summary>An ERP cheque/bill transfer already recorded.</summary>
    public class NetsisCheckTransferModel
    {
    }
}
