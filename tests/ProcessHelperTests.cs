/*
 * Runs ProcessHelper's static lookups and voucher writers against the demo ERP database, which the
 * constructor resets before every test. The matching and currency tests call lookups directly and
 * compare the codes, rates and open papers they return. The writer tests build rows with Row, pass
 * them to a writer, and expect an empty string on success. Saved then records the voucher type and
 * returns the fiche number, which the read-back calls use to fetch the stored columns. The last
 * test feeds bad rows to every writer and expects error text and no rows in any voucher table.
 */
using System;
using System.Linq;
using eLogoBanking.Common.DataAccess;
using eLogoBanking.Common.Models.Enums;
using fenmeLia.Models;
using NetOpenX50;
using Xunit;
using Rows = System.Collections.Generic.List<fenmeLia.Models.NetsisAccountSummaryData>;
using P = fenmeLia.Process.ProcessHelper;
using T = eLogoBanking.Common.Models.Enums.TransactionVoucherType;

/// <summary>ProcessHelper on the demo ERP database (stubs/Erp/erp.sql).</summary>
public class ProcessHelperTests
{
    /// <summary>
    /// Every row built by Row carries this day, and D11 is the same day in the text form that
    /// NetsisGetTransferList and NetsisCheckTransferList filter on.
    /// </summary>
    static readonly DateTime Day = new DateTime(2026, 12, 11);
    /// <summary>
    /// The assertions tie these IBANs to the demo cards: YkbIban to YKB-TL, GrnIban to the USD
    /// account, HalkIban to HALK-TL.
    /// </summary>
    const string D11 = "2026-12-11 00:00:00.000", YkbIban = "TR120006701000000012345001", GrnIban = "TR250006200000000098765002", HalkIban = "TR330001200000000044440004";

    public ProcessHelperTests()
    {
        // xUnit makes a new instance for each test, so each test starts from a fresh database; the
        // error test's count of zero across all voucher tables depends on this.
        TestEnvironment.ResetDatabase();
    }

    /// <summary>
    /// Type follows the sign of amount, so -50 gives "Debit" and 1000 gives "Credit". CurrencyRate
    /// is null for TL and 34.8 for any other currency, which is why the read-back checks expect
    /// 34.8 from TL amount divided by foreign amount. own defaults to the YKB-TL account.
    /// </summary>
    static NetsisAccountSummaryData Row(string id, int type, double amount, string currency = "TL", string own = "YKB-TL")
    {
        return new NetsisAccountSummaryData
        {
            UniqueId = id, VoucherType = type, Amount = amount, Type = amount < 0 ? "Debit" : "Credit", Currency = currency, Date = Day,
            CurrencyRate = currency == "TL" ? (double?)null : 34.8, NetHesCode = own, Description = "Açıklama " + id,
            PlasiyerCode = "P01", ProjectCode = "P2026", MuhRefCode = "R01", DekontNo = "D-" + id, DekontSeriNo = "S1"
        };
    }

    /// <summary>Stores the type as AfterSave does and reads the fiche number back.</summary>
    static string Saved(NetsisAccountSummaryData row)
    {
        // Status is stored as Sent, and the row's own type is passed as both type arguments, so
        // the fiche lookup uses the type just stored.
        P.VoucherTypeTable.InsertTable(row.UniqueId, row.VoucherType, (int)TransactionStatus.Sent);
        return P.GetFicheNoByUniqueId(row.UniqueId, (T)row.VoucherType, (T)row.VoucherType, row.DebitOrCredit, row.Date);
    }

    [Fact]
    public void Matching_IbanThenAccountNoThenDescription_WithoutOwnAccountOrOtherCurrency()
    {
        // The IBAN matches whether the currency is given as "TRY" or "TL", and an account number
        // alone also finds a card. The USD account's IBAN asked for in TL gives an empty code, so
        // a match must also agree on currency.
        Assert.Equal("YKB-TL", P.GetMatchedNetHesCodeByIbanOrAccountNo(YkbIban, "", "TRY").NetHesCode);
        Assert.Equal("0062", P.GetMatchedNetHesCodeByIbanOrAccountNo("", "98765002", "USD").NetBankCode);
        Assert.Equal("", P.GetMatchedNetHesCodeByIbanOrAccountNo(GrnIban, "", "TL").NetHesCode);
        Assert.True(P.ControlIban(GrnIban, "USD") && P.ControlAccountNo("12345001", "TL"));
        Assert.False(P.ControlIban(GrnIban, "TL") || P.ControlAccountNo("999", "TL"));

        // The own account YKB-TL and bank code 0067 are fixed. An IBAN outranks the account
        // number: HalkIban with 55555003 gives HALK-TL, while the number alone gives ISB-TL. A
        // spaced IBAN inside a virement description still matches. The row's own IBAN gives "" for
        // a remittal but YKB-TL for a safe-deposit row.
        string Bank(string iban, string no, string curr, string desc, T type) => P.GetMatchedBankCodeByIbanOrAccountNo(iban, no, curr, desc, type, "YKB-TL", "0067");
        Assert.Equal("HALK-TL", Bank(HalkIban, "55555003", "TL", "", T.RemittalOrEft));
        Assert.Equal("ISB-TL", Bank("", "55555003", "TL", "", T.RemittalOrEft));
        Assert.Equal("HALK-TL", Bank("", "", "TL", "Virman TR33 0001 2000 0000 0044 4400 04", T.Virement));
        Assert.Equal("", Bank(YkbIban, "", "TL", "", T.RemittalOrEft));
        Assert.Equal("YKB-TL", Bank(YkbIban, "", "TL", "", T.SafeDeposit));
        Assert.Equal("", Bank(GrnIban, "", "TL", "", T.Virement));
        Assert.Equal("GRN-USD", Bank(GrnIban, "", "USD", "", T.Virement));

        // The customer is found by IBAN first, then by account number when the IBAN is unknown,
        // then by a tax number inside the description; no match gives "".
        Assert.Equal("120.01.001", P.GetMatchedCustomerCodeByIbanOrAccountNo("TR450001000000000011112222", "33334444", "", T.RemittalOrEft));
        Assert.Equal("120.01.002", P.GetMatchedCustomerCodeByIbanOrAccountNo("TR000000000000000000000000", "33334444", "", T.RemittalOrEft));
        Assert.Equal("120.01.003", P.GetMatchedCustomerCodeByIbanOrAccountNo("", "", "Fatura VKN 3333333333 ödemesi", T.RemittalOrEft));
        Assert.Equal("", P.GetMatchedCustomerCodeByIbanOrAccountNo("", "", "Bilinmeyen gönderen", T.RemittalOrEft));

        Assert.Equal("102.09.001", P.GetMatchedAccountingCode(HalkIban, "", "TL"));
        Assert.Equal("YKB-TL", P.GetErpFromBnkDebt(YkbIban));
        Assert.Equal("P02", P.GetPlasiyerCodeFromCurrentAccount("120.01.002"));
        Assert.True(P.IsSpecialAccount("120.01.003") && !P.IsSpecialAccount("120.01.001"));
    }

    [Fact]
    public void Currencies_ConvertBothWays_AndRatesComeFromDovizKur()
    {
        // Both mappings swap 1 and 2 and keep 0 and 3, so converting twice returns the original
        // number.
        Assert.Equal(new[] { 0, 2, 1, 3 }, new[] { 0, 1, 2, 3 }.Select(P.GetNetsisCurrencyNumber));
        Assert.Equal(new[] { 0, 2, 1, 3 }, new[] { 0, 1, 2, 3 }.Select(P.GetCurrencyNumberFromNetsisNumber));
        // The same currency and day give 34.8 or 34.9 depending on the third argument. A day with
        // no rate row gives the string "0", not null.
        Assert.Equal(34.8, Convert.ToDouble(P.GetCurrencyValueFromERP(2, Day, -1)));
        Assert.Equal(34.9, Convert.ToDouble(P.GetCurrencyValueFromERP(2, Day, 2)));
        Assert.Equal(36.58, Convert.ToDouble(P.GetCurrencyValueFromERP(1, Day, 1)));
        Assert.Equal("0", P.GetCurrencyValueFromERP(2, new DateTime(2027, 3, 1), -1));
    }

    [Fact]
    public void Cheques_OpenPapersByTypeNumberAndDescription()
    {
        // Filtering the open cheque CK1001 by a different customer leaves nothing. Asking for
        // CK1001 under another paper type gives null, so the lookup is per type.
        Assert.Equal(new[] { "CK1001" }, P.GetCheckBills(TCekSenType.csMCEK, "", "").Select(c => c.CheckBillNo));
        Assert.Empty(P.GetCheckBills(TCekSenType.csMCEK, "CK1001", "120.01.002"));
        Assert.Equal("SN3001", P.GetErpChecksByDescription("Senet SN3001 tahsilatı", TCekSenType.csMSEN).Single().CheckBillNo);
        Assert.Null(P.GetCheckBillFromTable(TCekSenType.csBCEK, "CK1001"));
    }

    [Fact]
    public void TransferWriter_ReadsBack_AndRepeatCheckFindsIt()
    {
        // 1000 TL at the rate 34.8 stores about 28.7356 as the opposite amount, so the rounded
        // ratio gives back 34.8. The opposite type 2 is stored as a Netsis number that converts
        // back to 1, matching the swap shown in the currency test.
        var tr = Row("T1", 1, 1000);
        tr.ErpCustomerCode = "120.01.001";
        tr.OppositeCurrType = 2;
        tr.OppositeCurrAmount = 34.8;
        Assert.Equal("", P.HavaleEftVirmanFisiOlustur(tr));
        var back = P.GetBankaLogTra(Saved(tr));
        Assert.Equal((0, "120.01.001", "P01", "R01", "P2026", "D-T1"), (back.IslemTipi, back.KarsiHesKod, back.PlasiyerKodu, back.MuhRefKod, back.ProjeKodu, back.DekontNo));
        Assert.Equal(34.8, Math.Round(back.Tutar / back.KARSIDOVIZTUTAR, 4));
        Assert.Equal(1, P.GetCurrencyNumberFromNetsisNumber(back.KARSIDOVIZTIPI));

        // A -100 USD virement from GRN-USD to HALK-TL is stored as IslemTipi 2 in currency 2, with
        // 3480 TL (100 × 34.8) as Tutar.
        var virman = Row("T2", 2, -100, "USD", "GRN-USD");
        virman.ErpBankCode = "HALK-TL";
        Assert.Equal("", P.HavaleEftVirmanFisiOlustur(virman));
        back = P.GetBankaLogTra(Saved(virman));
        Assert.Equal((2, "HALK-TL", 2), (back.IslemTipi, back.KarsiHesKod, back.DovizTipi));
        Assert.Equal(34.8, Math.Round(back.Tutar / back.DOVIZTUTAR, 4));

        // 3480 is the TL amount of the virement above. Changing the day or the last argument finds
        // nothing. NetsisCheckTransferList gives 2 for the stored account pair in either direction
        // and 1 when the other account differs.
        Assert.Single(P.NetsisGetTransferList(D11, 3480, 2, 2));
        Assert.Empty(P.NetsisGetTransferList("2026-12-10 00:00:00.000", 3480, 2, 2));
        Assert.Empty(P.NetsisGetTransferList(D11, 3480, 2, 1));
        Assert.Equal(2, P.NetsisCheckTransferList(D11, 3480, 2, 0, "B", "HALK-TL", "GRN-USD", 2));
        Assert.Equal(2, P.NetsisCheckTransferList(D11, 3480, 2, 2, "A", "GRN-USD", "HALK-TL", 2));
        Assert.Equal(1, P.NetsisCheckTransferList(D11, 3480, 2, 0, "B", "ISB-TL", "GRN-USD", 2));
    }

    [Fact]
    public void BankSlipAndJournal_OneFicheNoPerGroup_ReadBack()
    {
        // Two rows with the same account, type and day go to the writer in one call. Their lines
        // alternate bank (B) and accounting (M), and both rows get the same fiche number.
        var group = new Rows { Row("D1", 3, -50), Row("D2", 3, -75) };
        group.ForEach(r => r.AccountingCode = "770.01.001");
        Assert.Equal("", P.BankaBorcAlacakFisiOlustur(group));
        string fiche = Saved(group[0]);
        Assert.Equal(fiche, Saved(group[1]));
        var lines = P.GetDekoTra(fiche);
        Assert.Equal("B,M,B,M", string.Join(",", lines.Select(l => l.CM)));
        Assert.Equal(("YKB-TL", "770.01.001", "P2026", "P01", "R01"), (lines[0].Kod, lines[1].Kod, lines[0].ProjeKodu, lines[0].PlasiyerKodu, lines[0].MuhRefKodu));

        // The card row is written in its own call and gets a different fiche. GetCreditCardAck
        // joins the card number and the general explanation with a space.
        var card = Row("C1", 6, -200, "USD", "GRN-USD");
        card.AccountingCode = "780.01.001";
        card.ErpCreditCardNo = "4543000011112222";
        card.GeneralExplanation = "Kart ödemesi";
        Assert.Equal("", P.BankaBorcAlacakFisiOlustur(new Rows { card }));
        fiche = Saved(card);
        Assert.NotEqual(Saved(group[0]), fiche);
        Assert.Equal("4543000011112222 Kart ödemesi", P.GetCreditCardAck(fiche, "C1"));
        Assert.Equal(34.8, Math.Round(P.GetDekoTra(fiche)[0].TUTAR / P.GetDekoTra(fiche)[0].DOVTUT, 4));

        // Both journal rows share one fiche. GetSavedPerDiemColumnsById reads back Y2 by side and
        // day, with currency type 2 for USD.
        var journal = new Rows { Row("Y1", 10, 300, "USD", "GRN-USD"), Row("Y2", 10, 400, "USD", "GRN-USD") };
        journal.ForEach(r => { r.AccountingCode = "689.01.001"; r.BankAccountingCode = "102.02.001"; });
        Assert.Equal("", P.YevmiyeFisiOlustur(journal));
        Assert.Equal(Saved(journal[0]), Saved(journal[1]));
        var perDiem = P.GetSavedPerDiemColumnsById("Y2", "Credit", Day);
        Assert.Equal(("689.01.001", "102.02.001", "P2026", "R01", 2), (perDiem.AccountingCode, perDiem.BankAccountingCode, perDiem.ProjectCode, perDiem.RefCode, perDiem.CurrencyType));
        Assert.Equal(34.8, Math.Round(perDiem.Total / perDiem.CurrencyTotal, 4));
    }

    [Fact]
    public void ChequeAndSafeWriters_ReadBack_AndClosePapers()
    {
        // Writing a cheque voucher closes the paper: CK1001, which the cheque test lists as open,
        // is no longer among the open cheques.
        var cheque = Row("K1", 4, 5000);
        cheque.ErpCheckBillNo = "CK1001";
        Assert.Equal("", P.CekSenetFisiOlustur(cheque));
        Assert.NotEqual("", Saved(cheque));
        var line = P.GetCheckBillDekontFromTable("K1", 1).Single();
        Assert.Equal(("CK1001", "YKB-TL", "120.01.001", "P01", "P2026", "R01"), (line.CheckBillNo, line.VirmanHesapKodu, line.BorcCariKodu, line.PlasiyerCode, line.ProjectCode, line.MuhRefCode));
        Assert.Equal(5000, line.DEKTUTAR);
        Assert.Empty(P.GetCheckBills(TCekSenType.csMCEK, "", ""));

        // The USD bill is read back with type 4, keeps GRN-USD as its bank, and its amounts give
        // the rate 34.8.
        var bill = Row("K2", 5, -1500, "USD", "GRN-USD");
        bill.ErpCheckBillNo = "SN4001";
        Assert.Equal("", P.CekSenetFisiOlustur(bill));
        line = P.GetCheckBillDekontFromTable("K2", 4).Single();
        Assert.Equal(("GRN-USD", "120.01.001"), (line.BankaKodu, line.ScVerilenK));
        Assert.Equal(34.8, Math.Round(line.DEKTUTAR / line.DEKDOVTUT, 4));

        // The safe voucher takes its safe code and counter bank from the row, and its TL and
        // foreign amounts give 34.8.
        var safe = Row("S1", 7, -100, "USD", "GRN-USD");
        safe.ErpSafeDepositCode = "K02";
        safe.ErpBankCode = "GRN-USD";
        Assert.Equal("", P.KasaFisiOlustur(safe));
        Assert.NotEqual("", Saved(safe));
        var kasa = P.GetSavedSafeDepositColumnsById("S1");
        Assert.Equal(("K02", "GRN-USD", "P01", "P2026", "R01", 2), (kasa.KSMAS_KOD, kasa.KOD, kasa.PLASIYER_KODU, kasa.PROJE_KODU, kasa.REFKOD, kasa.DOVIZTIPI));
        Assert.Equal(34.8, Math.Round(kasa.TUTAR / kasa.DOVIZTUTAR, 4));
    }

    [Fact]
    public void FicheNo_FollowsTheStoredType_AfterATypeChange()
    {
        // Before Saved stores type 3, the lookup under RemittalOrEft finds nothing. Afterwards the
        // fiche is found even when asked with RemittalOrEft and Virement, because the stored type
        // decides. The description lookup returns the general explanation.
        var row = Row("X1", 3, -40);
        row.AccountingCode = "770.01.001";
        row.GeneralExplanation = "Masraf";
        Assert.Equal("", P.BankaBorcAlacakFisiOlustur(new Rows { row }));
        Assert.Equal("", P.GetFicheNoByUniqueId("X1", T.RemittalOrEft, T.RemittalOrEft, "Debit", Day));
        string fiche = Saved(row);
        Assert.Equal(fiche, P.GetFicheNoByUniqueId("X1", T.RemittalOrEft, T.Virement, "Debit", Day));
        Assert.Equal("Masraf", P.GetDescriptionByUniqueId("X1", T.BankTransaction, "Debit", Day));
    }

    [Fact]
    public void Writers_ReturnErrorText_AndWriteNothing()
    {
        // Each error case shows what the writer reports: an unknown customer code, an empty own
        // account (the message names AccountIban), a USD row with no rate, a safe row with no safe
        // code, and an unknown paper number.
        var transfer = Row("E1", 1, 10);
        transfer.ErpCustomerCode = "120.99.999";
        Assert.Contains("120.99.999", P.HavaleEftVirmanFisiOlustur(transfer));
        var noOwn = Row("E2", 2, 10, own: "");
        noOwn.ErpBankCode = "HALK-TL";
        noOwn.AccountIban = YkbIban;
        Assert.Contains(YkbIban, P.HavaleEftVirmanFisiOlustur(noOwn));
        var noRate = Row("E3", 2, 10, "USD", "GRN-USD");
        noRate.ErpBankCode = "HALK-TL";
        noRate.CurrencyRate = null;
        Assert.NotEqual("", P.HavaleEftVirmanFisiOlustur(noRate));
        Assert.NotEqual("", P.KasaFisiOlustur(Row("E4", 7, 10)));
        var paper = Row("E5", 4, 10);
        paper.ErpCheckBillNo = "CK9999";
        Assert.Contains("CK9999", P.CekSenetFisiOlustur(paper));
        var journal = Row("E6", 10, 10);
        journal.AccountingCode = "770.01.001";
        // E7 has no accounting code, so the whole journal call fails even though E6 is complete.
        Assert.NotEqual("", P.YevmiyeFisiOlustur(new Rows { Row("E7", 10, 10), journal }));
        // One scalar adds up the rows in every voucher table and the closed papers; zero means no
        // failing writer left even part of a voucher. ExecuteScalar's result is compared with 0L,
        // a long.
        Assert.Equal(0L, new DataAccessHelper(TestEnvironment.DatabaseFile).ExecuteScalar("SELECT (SELECT COUNT(*) FROM BANKALOGTRA) + (SELECT COUNT(*) FROM DEKOTRA) + " +
            "(SELECT COUNT(*) FROM CEKSENDEKONT) + (SELECT COUNT(*) FROM KASAFIS) + (SELECT COUNT(*) FROM YEVMIYE) + (SELECT COUNT(*) FROM CEKSEN WHERE KAPALI = 1)"));
    }
}
