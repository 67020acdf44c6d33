/*
 * Writes the ERP vouchers for bank statement rows and reads them back by transaction id or voucher
 * number. Each writer checks every code it needs against the ERP master tables and the row's
 * amounts through RowAmounts before inserting. It then takes one number from NextFicheNo, inserts
 * its lines, and returns error text through Failed instead of throwing. Read-back methods map a
 * voucher's first line or all its lines into models, with empty values when nothing is found. The
 * repeat-transfer check counts earlier BANKALOGTRA rows with the same day, amount, currency and
 * direction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Models.Netsis;
using eLogoBanking.Common.Utility;
using fenmeLia.Models;
using NetOpenX50;

namespace fenmeLia.Process
{
    /// <summary>
    /// The ERP vouchers: reading saved ones back, writing new ones and the repeat-transfer check.
    /// Every line carries the bank transaction id (UNIQUE_ID); one FISNO per voucher, numbered
    /// across all voucher tables. TUTAR is in TL, DOVIZTUTAR/DOVTUT in the row's currency, so
    /// TUTAR / DOVIZTUTAR gives back the row's rate.
    /// </summary>
    public static partial class ProcessHelper
    {
        #region Read-back

        /// <summary>
        /// The voucher number of a transaction: in the voucher table of the type stored for it,
        /// else of the given type, else of the old type; "" when none.
        /// </summary>
        public static string GetFicheNoByUniqueId(string uniqueId, TransactionVoucherType voucherType, TransactionVoucherType oldVoucherType, string type, DateTime date)
        {
            // Candidate types are tried in order of trust: the stored type, then the current type,
            // then the old type. For example, stored 3, current 1 and old 2 search DEKOTRA and
            // then BANKALOGTRA once.
            var types = new List<int>();
            int? stored = VoucherTypeTable.GetVoucherType(uniqueId);
            if (stored.HasValue)
                types.Add(stored.Value);
            types.Add((int)voucherType);
            types.Add((int)oldVoucherType);
            // Unknown types have no table and are skipped, and Distinct queries a shared table
            // only once.
            foreach (string table in types.Select(VoucherTable).Where(t => t != null).Distinct())
            {
                // The lowest-ID line carries the number; a null result moves on to the next table.
                object ficheNo = Db.ExecuteScalar("SELECT FISNO FROM " + table + " WHERE UNIQUE_ID = @Id ORDER BY ID LIMIT 1", new { Id = uniqueId });
                if (ficheNo != null)
                    return Str(ficheNo);
            }
            return "";
        }

        /// <summary>The general explanation saved with the transaction's voucher; "" when none.</summary>
        public static string GetDescriptionByUniqueId(string uniqueId, TransactionVoucherType voucherType, string type, DateTime date)
        {
            string table = VoucherTable((int)voucherType);
            // An unknown type has no table and gives "" without a query; otherwise the first
            // line's ACIKLAMA is returned.
            return table == null ? "" : Str(Db.ExecuteScalar("SELECT ACIKLAMA FROM " + table + " WHERE UNIQUE_ID = @Id ORDER BY ID LIMIT 1", new { Id = uniqueId }));
        }

        public static BankLogTraDetail GetBankaLogTra(string erpFicheNo)
        {
            // A blank or non-numeric number becomes -1, which no voucher numbered by NextFicheNo
            // has, so the query finds no row.
            DataRow r = Db.GetDataTable("SELECT * FROM BANKALOGTRA WHERE FISNO = @FisNo ORDER BY ID LIMIT 1", new { FisNo = FicheNumber(erpFicheNo) }).Rows.Cast<DataRow>().FirstOrDefault();
            if (r == null)
                return new BankLogTraDetail { IslemTipi = -1, KarsiHesKod = "", PlasiyerKodu = "", MuhRefKod = "", ProjeKodu = "", DekontNo = "" };
            return new BankLogTraDetail
            {
                IslemTipi = Int(r["ISLEMTIPI"]),
                KarsiHesKod = Str(r["KARSIHESKOD"]),
                PlasiyerKodu = Str(r["PLASIYER_KODU"]),
                MuhRefKod = Str(r["MUHREF_KODU"]),
                ProjeKodu = Str(r["PROJE_KODU"]),
                DekontNo = Str(r["DEKONTNO"]),
                Tutar = Dbl(r["TUTAR"]),
                DovizTipi = Int(r["DOVIZTIPI"]),
                DOVIZTUTAR = Dbl(r["DOVIZTUTAR"]),
                KARSIDOVIZTIPI = Int(r["KARSIDOVIZTIPI"]),
                KARSIDOVIZTUTAR = Dbl(r["KARSIDOVIZTUTAR"])
            };
        }

        public static List<DekoTra> GetDekoTra(string erpFicheNo)
        {
            // Returns every line of the voucher in write order, the 'B' and 'M' lines of all
            // grouped rows; the list is empty when nothing matches.
            return Db.GetDataTable("SELECT * FROM DEKOTRA WHERE FISNO = @FisNo ORDER BY ID", new { FisNo = FicheNumber(erpFicheNo) }).Rows.Cast<DataRow>()
                .Select(r => new DekoTra
                {
                    CM = Str(r["CM"]),
                    Kod = Str(r["KOD"]),
                    ProjeKodu = Str(r["PROJE_KODU"]),
                    PlasiyerKodu = Str(r["PLASIYER_KODU"]),
                    MuhRefKodu = Str(r["MUHREF_KODU"]),
                    FisNo = Int(r["FISNO"]),
                    DOVTIP = Int(r["DOVTIP"]),
                    TUTAR = Dbl(r["TUTAR"]),
                    DOVTUT = Dbl(r["DOVTUT"])
                }).ToList();
        }

        /// <summary>The card line's text "card no explanation" of a credit card slip; "" when none.</summary>
        public static string GetCreditCardAck(string erpFicheNo, string uniqueId)
        {
            // Only the 'M' line of a credit card slip is written with a KARTNO, so this picks that
            // transaction's card line.
            DataRow r = Db.GetDataTable("SELECT KARTNO, ACIKLAMA FROM DEKOTRA WHERE FISNO = @FisNo AND UNIQUE_ID = @Id AND COALESCE(KARTNO, '') <> '' ORDER BY ID LIMIT 1",
                new { FisNo = FicheNumber(erpFicheNo), Id = uniqueId }).Rows.Cast<DataRow>().FirstOrDefault();
            // Trim drops the separating space when either part is empty.
            return r == null ? "" : (Str(r["KARTNO"]) + " " + Str(r["ACIKLAMA"])).Trim();
        }

        /// <summary>
        /// The paper lines of a saved cheque/bill voucher (checkBillType 1/2 cheque credit/debit,
        /// 3/4 bill credit/debit: the caller picks the columns of that direction).
        /// </summary>
        public static List<CheckBillModel> GetCheckBillDekontFromTable(string uniqueId, int checkBillType)
        {
            // Amount and DovTutar repeat DEKTUTAR and DEKDOVTUT so the paper reads like one from
            // GetCheckBills; the currency texts stay empty.
            return Db.GetDataTable("SELECT * FROM CEKSENDEKONT WHERE UNIQUE_ID = @Id ORDER BY ID", new { Id = uniqueId }).Rows.Cast<DataRow>()
                .Select(r => new CheckBillModel
                {
                    CheckBillNo = Str(r["CEKSENNO"]),
                    VirmanHesapKodu = Str(r["VIRMANHESAPKODU"]),
                    BankaKodu = Str(r["BANKAKODU"]),
                    BorcCariKodu = Str(r["BORCCARIKODU"]),
                    ScVerilenK = Str(r["SCVERILENK"]),
                    PlasiyerCode = Str(r["PLASIYER_KODU"]),
                    ProjectCode = Str(r["PROJE_KODU"]),
                    MuhRefCode = Str(r["MUHREF_KODU"]),
                    DEKTUTAR = Dbl(r["DEKTUTAR"]),
                    DEKDOVTUT = Dbl(r["DEKDOVTUT"]),
                    DOVTIP = Int(r["DOVTIP"]),
                    Amount = Dbl(r["DEKTUTAR"]),
                    DovTutar = Dbl(r["DEKDOVTUT"]),
                    Currency = "",
                    DovCinsi = ""
                }).ToList();
        }

        public static KasaFisModel GetSavedSafeDepositColumnsById(string uniqueId)
        {
            DataRow r = Db.GetDataTable("SELECT * FROM KASAFIS WHERE UNIQUE_ID = @Id ORDER BY ID LIMIT 1", new { Id = uniqueId }).Rows.Cast<DataRow>().FirstOrDefault();
            // With no safe line, the codes are empty and the numbers zero rather than the result
            // being null.
            if (r == null)
                return new KasaFisModel { KSMAS_KOD = "", KOD = "", PLASIYER_KODU = "", PROJE_KODU = "", REFKOD = "" };
            return new KasaFisModel
            {
                KSMAS_KOD = Str(r["KSMAS_KOD"]),
                KOD = Str(r["KOD"]),
                PLASIYER_KODU = Str(r["PLASIYER_KODU"]),
                PROJE_KODU = Str(r["PROJE_KODU"]),
                REFKOD = Str(r["REFKOD"]),
                DOVIZTIPI = Int(r["DOVIZTIPI"]),
                TUTAR = Dbl(r["TUTAR"]),
                DOVIZTUTAR = Dbl(r["DOVIZTUTAR"])
            };
        }

        /// <summary>The journal lines of a transaction: the bank ('B') and counter ('M') accounting codes.</summary>
        public static PerDiemModel GetSavedPerDiemColumnsById(string uniqueId, string type, DateTime date)
        {
            // Reads all lines of the transaction; each row of a grouped journal has its own pair,
            // so the first 'B' and 'M' lines belong to this row.
            var lines = Db.GetDataTable("SELECT * FROM YEVMIYE WHERE UNIQUE_ID = @Id ORDER BY ID", new { Id = uniqueId }).Rows.Cast<DataRow>().ToList();
            DataRow bank = lines.FirstOrDefault(r => Str(r["CM"]) == "B");
            DataRow counter = lines.FirstOrDefault(r => Str(r["CM"]) == "M");
            // Project, reference, currency and totals come from the bank line, so without one they
            // are empty or 0 even if a counter line exists.
            return new PerDiemModel
            {
                BankAccountingCode = bank == null ? "" : Str(bank["HESAP_KODU"]),
                AccountingCode = counter == null ? "" : Str(counter["HESAP_KODU"]),
                ProjectCode = bank == null ? "" : Str(bank["PROJE_KODU"]),
                RefCode = bank == null ? "" : Str(bank["REFKOD"]),
                CurrencyType = bank == null ? 0 : Int(bank["DOVIZTIPI"]),
                Total = bank == null ? 0 : Dbl(bank["TUTAR"]),
                CurrencyTotal = bank == null ? 0 : Dbl(bank["DOVIZTUTAR"])
            };
        }

        #endregion

        #region Writers (each returns "" on success, else the error text)

        /// <summary>Money transfer (type 1 Havale/EFT, type 2 Virman) to a customer or another bank account.</summary>
        public static string HavaleEftVirmanFisiOlustur(NetsisAccountSummaryData row)
        {
            try
            {
                // Only types 1 and 2 are written here; the own account is checked next, before any
                // counter code.
                if (row.VoucherType != (int)TransactionVoucherType.RemittalOrEft && row.VoucherType != (int)TransactionVoucherType.Virement)
                    return "Havale/EFT/Virman fişi için fiş tipi hatalı.";
                string error = CheckOwnAccount(row);
                if (error != "")
                    return error;
                int islemTipi;
                string counterCode;
                // A customer counter applies only to type 1 with a customer code, and it then
                // takes precedence over ErpBankCode. ISLEMTIPI 0 marks a customer counter, while a
                // bank counter stores the voucher type (1 or 2).
                if (row.VoucherType == (int)TransactionVoucherType.RemittalOrEft && !string.IsNullOrEmpty(row.ErpCustomerCode))
                {
                    if (!Exists("CARISABIT", "CARI_KOD", row.ErpCustomerCode))
                        return "ERP Cari Hesap kodu bulunamadı: " + row.ErpCustomerCode;
                    islemTipi = 0;
                    counterCode = row.ErpCustomerCode;
                }
                else if (!string.IsNullOrEmpty(row.ErpBankCode))
                {
                    if (!Exists("BNKHESSABIT", "NETHESKODU", row.ErpBankCode))
                        return "ERP Banka Kodu bulunamadı: " + row.ErpBankCode;
                    islemTipi = row.VoucherType;
                    counterCode = row.ErpBankCode;
                }
                else
                {
                    // Type 2 needs a bank code, while type 1 accepts either a customer or a bank
                    // code.
                    return row.VoucherType == (int)TransactionVoucherType.Virement ? "ERP Banka Kodu bilgisi zorunludur." : "ERP Cari Hesap bilgisi veya ERP Banka Kodu bilgisi zorunludur.";
                }
                error = RowAmounts(row, out int currency, out double tl, out double foreign);
                if (error != "")
                    return error;
                // The opposite amount is in the opposite currency: TUTAR / KARSIDOVIZTUTAR is its rate.
                double oppositeAmount;
                // Cases in order: an opposite TL side takes the TL amount, and the row's own
                // currency takes the foreign amount. Any other currency divides by
                // OppositeCurrAmount, e.g. 3000 TL / 30 = 100. A missing or non-positive rate is
                // an error.
                if (row.OppositeCurrType == 0)
                    oppositeAmount = tl;
                else if (row.OppositeCurrType == currency)
                    oppositeAmount = foreign;
                else if (row.OppositeCurrAmount > 0)
                    oppositeAmount = tl / row.OppositeCurrAmount.Value;
                else
                    return "Karşı döviz kuru bilgisi zorunludur.";

                // Writes one BANKALOGTRA line per transfer: NETHESKODU is the own account,
                // KARSIHESKOD the counter, and BA follows the row's direction. The voucher number
                // is taken inside the insert.
                Db.ExecuteNonQuery("INSERT INTO BANKALOGTRA (UNIQUE_ID, FISNO, TARIH, ACIKLAMA, FISTIPI, BA, NETHESKODU, ISLEMTIPI, KARSIHESKOD, TUTAR, DOVIZTIPI, DOVIZTUTAR, " +
                    "KARSIDOVIZTIPI, KARSIDOVIZTUTAR, PLASIYER_KODU, PROJE_KODU, MUHREF_KODU, DEKONTNO) VALUES (@Id, @FisNo, @Date, @Text, @Type, @BA, @Own, @IslemTipi, @Counter, " +
                    "@Tl, @Currency, @Foreign, @OppositeType, @OppositeAmount, @Plasiyer, @Project, @MuhRef, @DekontNo)",
                    new
                    {
                        Id = row.UniqueId, FisNo = NextFicheNo(), Date = Day(row.Date), Text = Explanation(row), Type = row.VoucherType, BA = row.DebitOrCredit,
                        Own = row.NetHesCode, IslemTipi = islemTipi, Counter = counterCode, Tl = tl, Currency = currency, Foreign = foreign,
                        OppositeType = row.OppositeCurrType, OppositeAmount = oppositeAmount, Plasiyer = row.PlasiyerCode, Project = row.ProjectCode,
                        MuhRef = row.MuhRefCode, DekontNo = row.DekontNo
                    });
                return "";
            }
            catch (Exception ex)
            {
                return Failed(ex, "HavaleEftVirmanFisiOlustur");
            }
        }

        /// <summary>
        /// Bank slip (type 3) or credit card slip (type 6) for one or a group of rows (one FISNO):
        /// per row a 'B' line with the own bank account and an 'M' line with the accounting code
        /// (and the card number for type 6).
        /// </summary>
        public static string BankaBorcAlacakFisiOlustur(List<NetsisAccountSummaryData> rows)
        {
            try
            {
                if (rows == null || rows.Count == 0)
                    return "Kayıt bulunamadı.";
                // Every row is validated before the first insert, so a bad row returns its error
                // with nothing written.
                foreach (var row in rows)
                {
                    string error = CheckOwnAccount(row);
                    if (error == "")
                        error = CheckAccountingCode(row.AccountingCode, "ERP Muhasebe Kodu");
                    if (error == "" && row.VoucherType == (int)TransactionVoucherType.CreditCardSlip && !string.IsNullOrEmpty(row.ErpCreditCardNo) && !Exists("KREDIKARTI", "KARTNO", row.ErpCreditCardNo))
                        error = "ERP Kredi Kartı bulunamadı: " + row.ErpCreditCardNo;
                    if (error == "")
                        error = RowAmounts(row, out _, out _, out _);
                    if (error != "")
                        return error;
                }
                // One voucher number covers all rows of the group.
                int ficheNo = NextFicheNo();
                int line = 0;
                foreach (var row in rows)
                {
                    // Amounts are recomputed for writing; this row already passed the same call
                    // during validation.
                    RowAmounts(row, out int currency, out double tl, out double foreign);
                    bool incoming = row.DebitOrCredit == "A";
                    foreach (var cm in new[] { "B", "M" })
                    {
                        // An incoming row debits the bank (its 'B' line gets BA 'B') and credits
                        // the counter, and an outgoing row does the reverse. The card number goes
                        // only on the 'M' line of type 6, and a grouped row without its own text
                        // takes the group's.
                        Db.ExecuteNonQuery("INSERT INTO DEKOTRA (UNIQUE_ID, FISNO, SIRA, TARIH, ACIKLAMA, FISTIPI, CM, KOD, BA, TUTAR, DOVTIP, DOVTUT, KARTNO, SERINO, DEKONTNO, " +
                            "PROJE_KODU, PLASIYER_KODU, MUHREF_KODU) VALUES (@Id, @FisNo, @Line, @Date, @Text, @Type, @CM, @Code, @BA, @Tl, @Currency, @Foreign, @Card, " +
                            "@SeriNo, @DekontNo, @Project, @Plasiyer, @MuhRef)",
                            new
                            {
                                Id = row.UniqueId, FisNo = ficheNo, Line = ++line, Date = Day(row.Date), Text = Explanation(row, rows), Type = row.VoucherType, CM = cm,
                                Code = cm == "B" ? row.NetHesCode : row.AccountingCode, BA = (cm == "B") == incoming ? "B" : "A", Tl = tl, Currency = currency,
                                Foreign = foreign, Card = cm == "M" && row.VoucherType == (int)TransactionVoucherType.CreditCardSlip ? row.ErpCreditCardNo : "", SeriNo = row.DekontSeriNo,
                                DekontNo = row.DekontNo, Project = row.ProjectCode, Plasiyer = row.PlasiyerCode, MuhRef = row.MuhRefCode
                            });
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                return Failed(ex, "BankaBorcAlacakFisiOlustur");
            }
        }

        /// <summary>Cheque (4) or bill (5) collection/payment: one line per paper in ErpCheckBillNo; the papers are closed.</summary>
        public static string CekSenetFisiOlustur(NetsisAccountSummaryData row)
        {
            try
            {
                if (row.VoucherType != (int)TransactionVoucherType.CheckTransaction && row.VoucherType != (int)TransactionVoucherType.BillTransaction)
                    return "Çek/Senet fişi için fiş tipi hatalı.";
                bool incoming = row.DebitOrCredit == "A";
                TCekSenType cekSenType = row.VoucherType == (int)TransactionVoucherType.CheckTransaction ? (incoming ? TCekSenType.csMCEK : TCekSenType.csBCEK) : (incoming ? TCekSenType.csMSEN : TCekSenType.csBSEN);
                // Numbers are split on ';', trimmed, and stripped of blanks and repeats, e.g. "12;
                // 15;;12" gives 12 and 15.
                var numbers = (row.ErpCheckBillNo ?? "").Split(';').Select(s => s.Trim()).Where(s => s != "").Distinct().ToList();
                if (numbers.Count == 0)
                    return "ERP Çek/Senet No bilgisi zorunludur.";
                var papers = new List<CheckBillModel>();
                // Every paper must be found before anything is written; the first missing number
                // is reported.
                foreach (string number in numbers)
                {
                    // Calls GetCheckBills with a number filter and uses the first match.
                    var paper = GetCheckBills(cekSenType, number, "").FirstOrDefault();
                    if (paper == null)
                        return "ERP'de açık çek/senet bulunamadı: " + number;
                    papers.Add(paper);
                }
                string error = CheckOwnAccount(row);
                if (error == "")
                    error = RowAmounts(row, out _, out _, out _);
                if (error != "")
                    return error;
                // Recomputed after the check above, which guarantees a positive rate for a foreign
                // row.
                RowAmounts(row, out int currency, out double tl, out double foreign);
                int ficheNo = NextFicheNo();
                foreach (var paper in papers)
                {
                    // The paper's amount in the row's currency, and in TL at the row's rate.
                    double paperForeign = currency == 0 ? 0 : (paper.DovTutar > 0 ? paper.DovTutar : foreign);
                    // For a TL row the foreign amount is 0 and the TL amount is the paper's own
                    // amount, or the whole row amount when the paper has none. For a foreign row,
                    // e.g. DovTutar 100 at rate 30 gives 3000 TL. A paper without its own amount
                    // takes the full row amount, once per such paper.
                    double paperTl = currency == 0 ? (paper.Amount > 0 ? paper.Amount : tl) : paperForeign * row.CurrencyRate.Value;
                    // Incoming papers put the own account in VIRMANHESAPKODU and the debtor in
                    // BORCCARIKODU; outgoing papers use BANKAKODU and SCVERILENK. Project,
                    // PLASIYER_KODU and reference codes come from the paper, not the row.
                    Db.ExecuteNonQuery("INSERT INTO CEKSENDEKONT (UNIQUE_ID, FISNO, TARIH, ACIKLAMA, CSTIP, CEKSENNO, BA, VIRMANHESAPKODU, BANKAKODU, BORCCARIKODU, SCVERILENK, " +
                        "DEKTUTAR, DEKDOVTUT, DOVTIP, SERINO, PROJE_KODU, PLASIYER_KODU, MUHREF_KODU) VALUES (@Id, @FisNo, @Date, @Text, @Type, @No, @BA, @Transfer, @Bank, " +
                        "@Debtor, @Given, @Tl, @Foreign, @Currency, @SeriNo, @Project, @Plasiyer, @MuhRef)",
                        new
                        {
                            Id = row.UniqueId, FisNo = ficheNo, Date = Day(row.Date), Text = Explanation(row), Type = (int)cekSenType, No = paper.CheckBillNo,
                            BA = row.DebitOrCredit, Transfer = incoming ? row.NetHesCode : "", Bank = incoming ? "" : row.NetHesCode,
                            Debtor = incoming ? paper.BorcCariKodu : "", Given = incoming ? "" : paper.BorcCariKodu, Tl = paperTl, Foreign = paperForeign,
                            Currency = currency, SeriNo = row.DekontSeriNo, Project = paper.ProjectCode, Plasiyer = paper.PlasiyerCode, MuhRef = paper.MuhRefCode
                        });
                    // Each paper is marked KAPALI = 1 by its type and number right after its line
                    // is written.
                    Db.ExecuteNonQuery("UPDATE CEKSEN SET KAPALI = 1 WHERE TIP = @Type AND NO = @No", new { Type = (int)cekSenType, No = paper.CheckBillNo });
                }
                return "";
            }
            catch (Exception ex)
            {
                return Failed(ex, "CekSenetFisiOlustur");
            }
        }

        /// <summary>Safe slip (type 7): the safe against the bank account (the row's bank code, else its own account).</summary>
        public static string KasaFisiOlustur(NetsisAccountSummaryData row)
        {
            try
            {
                // No slip type is checked here; the own account, safe code and bank code are
                // checked, in that order.
                string error = CheckOwnAccount(row);
                if (error != "")
                    return error;
                if (string.IsNullOrEmpty(row.ErpSafeDepositCode))
                    return "ERP Kasa Kodu bilgisi zorunludur.";
                if (!Exists("KASA", "KSMAS_KOD", row.ErpSafeDepositCode))
                    return "ERP Kasa Kodu bulunamadı: " + row.ErpSafeDepositCode;
                // Without ErpBankCode, the own account stands as the bank side.
                string bankCode = !string.IsNullOrEmpty(row.ErpBankCode) ? row.ErpBankCode : row.NetHesCode;
                if (!Exists("BNKHESSABIT", "NETHESKODU", bankCode))
                    return "ERP Banka Kodu bulunamadı: " + bankCode;
                error = RowAmounts(row, out int currency, out double tl, out double foreign);
                if (error != "")
                    return error;
                // Writes one KASAFIS line: KSMAS_KOD is the safe, KOD the bank account, and BA the
                // row's direction; MuhRefCode is stored as REFKOD.
                Db.ExecuteNonQuery("INSERT INTO KASAFIS (UNIQUE_ID, FISNO, TARIH, ACIKLAMA, KSMAS_KOD, KOD, BA, TUTAR, DOVIZTIPI, DOVIZTUTAR, PLASIYER_KODU, PROJE_KODU, " +
                    "REFKOD, DEKONTNO) VALUES (@Id, @FisNo, @Date, @Text, @Safe, @Bank, @BA, @Tl, @Currency, @Foreign, @Plasiyer, @Project, @MuhRef, @DekontNo)",
                    new
                    {
                        Id = row.UniqueId, FisNo = NextFicheNo(), Date = Day(row.Date), Text = Explanation(row), Safe = row.ErpSafeDepositCode, Bank = bankCode,
                        BA = row.DebitOrCredit, Tl = tl, Currency = currency, Foreign = foreign, Plasiyer = row.PlasiyerCode, Project = row.ProjectCode,
                        MuhRef = row.MuhRefCode, DekontNo = row.DekontNo
                    });
                return "";
            }
            catch (Exception ex)
            {
                return Failed(ex, "KasaFisiOlustur");
            }
        }

        /// <summary>Journal slip (type 10) for one or a group of rows (one FISNO): per row a bank accounting line and a counter line.</summary>
        public static string YevmiyeFisiOlustur(List<NetsisAccountSummaryData> rows)
        {
            try
            {
                if (rows == null || rows.Count == 0)
                    return "Kayıt bulunamadı.";
                // Journal rows need no own bank account: both accounting codes must exist in
                // MUHPLAN, and all rows are checked before any insert.
                foreach (var row in rows)
                {
                    string error = CheckAccountingCode(row.BankAccountingCode, "Banka Muhasebe Kodu");
                    if (error == "")
                        error = CheckAccountingCode(row.AccountingCode, "ERP Muhasebe Kodu");
                    if (error == "")
                        error = RowAmounts(row, out _, out _, out _);
                    if (error != "")
                        return error;
                }
                int ficheNo = NextFicheNo();
                int line = 0;
                foreach (var row in rows)
                {
                    RowAmounts(row, out int currency, out double tl, out double foreign);
                    bool incoming = row.DebitOrCredit == "A";
                    foreach (var cm in new[] { "B", "M" })
                    {
                        // Uses the same numbering and BA rule as bank slips: the 'B' line carries
                        // BankAccountingCode and the 'M' line AccountingCode.
                        Db.ExecuteNonQuery("INSERT INTO YEVMIYE (UNIQUE_ID, FISNO, SIRA, TARIH, ACIKLAMA, CM, HESAP_KODU, BA, TUTAR, DOVIZTIPI, DOVIZTUTAR, PROJE_KODU, REFKOD, " +
                            "PLASIYER_KODU) VALUES (@Id, @FisNo, @Line, @Date, @Text, @CM, @Code, @BA, @Tl, @Currency, @Foreign, @Project, @MuhRef, @Plasiyer)",
                            new
                            {
                                Id = row.UniqueId, FisNo = ficheNo, Line = ++line, Date = Day(row.Date), Text = Explanation(row, rows), CM = cm,
                                Code = cm == "B" ? row.BankAccountingCode : row.AccountingCode, BA = (cm == "B") == incoming ? "B" : "A", Tl = tl,
                                Currency = currency, Foreign = foreign, Project = row.ProjectCode, MuhRef = row.MuhRefCode, Plasiyer = row.PlasiyerCode
                            });
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                return Failed(ex, "YevmiyeFisiOlustur");
            }
        }

        #endregion

        #region Repeat-transfer check

        /// <summary>The transfers (BANKALOGTRA) of that day ("yyyy-MM-dd …"), TL amount, currency (ERP number) and direction (1 Havale/EFT, 2 Virman).</summary>
        public static List<NetsisCheckTransferModel> NetsisGetTransferList(string date, double amount, int curr, int direction)
        {
            // Only the count matters: curr is passed as both currencies, and the list holds that
            // many empty models.
            object count = Db.ExecuteScalar("SELECT COUNT(*) FROM BANKALOGTRA WHERE " + TransferCondition, new { Date = DayOf(date), Amount = amount, Curr = curr, BankCurr = curr, Direction = direction });
            return Enumerable.Range(0, Int(count)).Select(i => new NetsisCheckTransferModel()).ToList();
        }

        /// <summary>1 + the number of those transfers, in the statement's or the bank account's currency, between the same two accounts (either way round).</summary>
        public static int NetsisCheckTransferList(string date, double amount, int curr, int bankCurr, string debitOrCredit, string erpBankCode, string counterCode, int direction)
        {
            // The pair test is symmetric, so a transfer recorded from either account's side is
            // counted; null codes become "".
            object count = Db.ExecuteScalar("SELECT COUNT(*) FROM BANKALOGTRA WHERE " + TransferCondition +
                " AND ((NETHESKODU = @Own AND KARSIHESKOD = @Other) OR (NETHESKODU = @Other AND KARSIHESKOD = @Own))",
                new { Date = DayOf(date), Amount = amount, Curr = curr, BankCurr = bankCurr, Direction = direction, Own = counterCode ?? "", Other = erpBankCode ?? "" });
            // Gives the ordinal this transfer would have among equal ones, e.g. 1 when none exist
            // and 3 after two.
            return 1 + Int(count);
        }

        private const string TransferCondition = "TARIH = @Date AND ABS(TUTAR - @Amount) < 0.005 AND DOVIZTIPI IN (@Curr, @BankCurr) AND FISTIPI = @Direction";

        #endregion

        #region Helpers

        /// <summary>The voucher table of a voucher type; null for an unknown type.</summary>
        private static string VoucherTable(int voucherType)
        {
            // Types that share a table: 1 and 2, 3 and 6, 4 and 5.
            switch ((TransactionVoucherType)voucherType)
            {
                case TransactionVoucherType.RemittalOrEft: case TransactionVoucherType.Virement: return "BANKALOGTRA";
                case TransactionVoucherType.BankTransaction: case TransactionVoucherType.CreditCardSlip: return "DEKOTRA";
                case TransactionVoucherType.CheckTransaction: case TransactionVoucherType.BillTransaction: return "CEKSENDEKONT";
                case TransactionVoucherType.SafeDeposit: return "KASAFIS";
                case TransactionVoucherType.PerDiem: return "YEVMIYE";
                default: return null;
            }
        }

        /// <summary>The next voucher number, counted across all voucher tables.</summary>
        private static int NextFicheNo()
        {
            // MAX of an empty table is NULL; the outer MAX skips those and COALESCE turns an
            // all-NULL result into 0, so the first voucher is numbered 1.
            return 1 + Int(Db.ExecuteScalar("SELECT COALESCE(MAX(F), 0) FROM (SELECT MAX(FISNO) AS F FROM BANKALOGTRA UNION ALL SELECT MAX(FISNO) FROM DEKOTRA " +
                "UNION ALL SELECT MAX(FISNO) FROM CEKSENDEKONT UNION ALL SELECT MAX(FISNO) FROM KASAFIS UNION ALL SELECT MAX(FISNO) FROM YEVMIYE)"));
        }

        /// <summary>
        /// The row's currency (ERP number) and its absolute amount in TL and in that currency
        /// (0 for TL rows); "" or the error text.
        /// </summary>
        private static string RowAmounts(NetsisAccountSummaryData row, out int currency, out double tl, out double foreign)
        {
            // The sign is dropped, so direction travels only as BA. For example, -100 USD at rate
            // 30 gives tl 3000 and foreign 100, while -100 TL gives tl 100 and foreign 0.
            double amount = Math.Abs(row.Amount);
            currency = ErpCurrencyNumber(row.Currency);
            tl = amount;
            foreign = 0;
            // A negative currency number is reported as an unknown currency; the out values are
            // already set, as C# requires before any return.
            if (currency < 0)
                return "ERP döviz tipi bulunamadı: " + row.Currency;
            if (currency == 0)
                return "";
            // A null rate fails this test, as does zero or a negative rate.
            if (!(row.CurrencyRate > 0))
                return "Döviz kuru bilgisi zorunludur.";
            foreign = amount;
            tl = amount * row.CurrencyRate.Value;
            return "";
        }

        private static string CheckOwnAccount(NetsisAccountSummaryData row)
        {
            // Fails both when NetHesCode is empty and when it is missing from BNKHESSABIT; the
            // message names the row's IBAN so the account can be found.
            return !string.IsNullOrEmpty(row.NetHesCode) && Exists("BNKHESSABIT", "NETHESKODU", row.NetHesCode)
                ? ""
                : $"Banka Hesap Kodu bulunamadı. Banka Hesap Kayıtlarında {row.AccountIban} iban nolu hesabı kontrol ediniz.";
        }

        private static string CheckAccountingCode(string code, string name)
        {
            if (string.IsNullOrEmpty(code))
                return name + " bilgisi zorunludur.";
            return Exists("MUHPLAN", "HESAP_KODU", code) ? "" : name + " bulunamadı: " + code;
        }

        /// <summary>Whether the code exists; table and column are constants of this class.</summary>
        private static bool Exists(string table, string column, string code)
        {
            // Only the code is a parameter; the table and column are joined into the SQL text.
            return Int(Db.ExecuteScalar("SELECT COUNT(*) FROM " + table + " WHERE " + column + " = @Code", new { Code = code })) > 0;
        }

        private static string Explanation(NetsisAccountSummaryData row)
        {
            // GeneralExplanation takes precedence, then Description, and a null Description
            // becomes "".
            return !string.IsNullOrEmpty(row.GeneralExplanation) ? row.GeneralExplanation : row.Description ?? "";
        }

        /// <summary>
        /// In a grouped voucher a row without its own explanation takes the group's, as the form shows it:
        /// the rows' common description, else "bank name / voucher type".
        /// </summary>
        private static string Explanation(NetsisAccountSummaryData row, List<NetsisAccountSummaryData> group)
        {
            // A single row, or a row with its own GeneralExplanation, uses the per-row text.
            if (group.Count < 2 || !string.IsNullOrEmpty(row.GeneralExplanation))
                return Explanation(row);
            var first = group[0];
            // The shared description is used only when some row has one and all rows' descriptions
            // are equal. For example, "X" and "" differ, so the first row's bank name and slip
            // type text are used instead.
            return group.Any(r => !string.IsNullOrEmpty(r.Description)) && group.Select(r => r.Description).Distinct().Count() == 1
                ? first.Description
                : first.AccountBankName + " / " + EnumHelper.GetDescription((TransactionVoucherType)first.VoucherType);
        }

        private static string Day(DateTime date)
        {
            // Invariant culture keeps the stored day as yyyy-MM-dd regardless of the machine's
            // settings, matching the first ten characters that DayOf keeps.
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        private static string DayOf(string date)
        {
            // Null becomes "", and a text of ten characters or fewer is kept whole.
            return date != null && date.Length > 10 ? date.Substring(0, 10) : date ?? "";
        }

        private static long FicheNumber(string erpFicheNo)
        {
            // -1 marks an unparsable number; GetBankaLogTra and the other readers then find no
            // line.
            return long.TryParse(erpFicheNo, out long number) ? number : -1;
        }

        private static string Failed(Exception ex, string source)
        {
            // The error is logged and its message returned, so writers report failures only
            // through their return value.
            Log.Write(ex.Message, LogStatus.Error, source);
            return ex.Message;
        }

        #endregion
    }
}
