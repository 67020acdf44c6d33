/*
 * Drives the real AccountSummary form through FormHarness. Each test opens the window on the test
 * environment, which resets the database unless reset is false. It then changes controls or
 * private fields by reflection, lists through the GetDataButton_Click handler and reads the grid's
 * bound rows back. Other tests call the form's public helpers or ProcessHelper directly to check
 * status, missing fields, ERP codes and rates without listing. The harness records the text of
 * each modal message box it sees, so Assert.Empty(H.Messages) means none appeared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using eLogoBanking.Common.DataAccess;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Enums;
using fenmeLia;
using fenmeLia.Models;
using Xunit;
using static System.FormattableString;
using H = FormHarness;
using P = fenmeLia.Process.ProcessHelper;

/// <summary>Open, list (Listele) and close on the real form, and the rules they rest on.</summary>
public class OpenListCloseTests
{
    /// <summary>
    /// Halk is an IBAN the test data knows at the ERP; the codes test matches it to the bank
    /// HALK-TL. Ykb is the own IBAN of the transaction built there, whose safe slip resolves to
    /// YKB-TL.
    /// </summary>
    const string Halk = "TR330001200000000044440004", Ykb = "TR120006701000000012345001";

    /// <summary>
    /// Listing binds a new list, so comparing the returned reference before and after a click tells
    /// whether the form listed at all, as the dates test does.
    /// </summary>
    static List<NetsisAccountSummaryData> Rows(AccountSummary form) => (List<NetsisAccountSummaryData>)H.Get<GridControl>(form, "grdAccountSummary").DataSource;

    /// <summary>
    /// Single fails the test when the id is missing from the grid or appears twice.
    /// </summary>
    static NetsisAccountSummaryData Row(AccountSummary form, string id) => Rows(form).Single(r => r.UniqueId == id);

    static bool Shown(AccountSummary form, string column) => H.Get<GridColumn>(form, column).Visible;

    /// <summary>
    /// An item not in the box gives index -1, which clears the selection instead of failing here.
    /// </summary>
    static void Pick(ComboBox box, string item) => box.SelectedIndex = box.Items.IndexOf(item);

    /// <summary>
    /// The OK answer is queued before the click, so a message box raised while listing closes at
    /// once instead of being cancelled after the harness timeout. When no box appears, the answer
    /// stays queued until the next Open clears it.
    /// </summary>
    static void List(AccountSummary form)
    {
        H.AnswerMessage(DialogResult.OK);
        H.Click(form, "GetDataButton_Click");
    }

    [Fact]
    public void Open_RowsShowTypeCodesRatesStatus_SavedRowsReadBack_SwitchesAndGrouping()
    {
        // The database is reset here, not in Open, because the slip, status and settings written
        // below must still exist when the window opens with reset false.
        TestEnvironment.ResetDatabase();
        // Saved earlier with codes the matching would not give.
        var saved = new NetsisAccountSummaryData
        {
            UniqueId = "TX1026", VoucherType = 1, Type = "Debit", Amount = -1200, Currency = "USD", CurrencyRate = 34.5, Date = new DateTime(2026, 12, 7),
            NetHesCode = "GRN-USD", ErpCustomerCode = "120.01.002", OppositeCurrType = 1, OppositeCurrAmount = 36.5, PlasiyerCode = "P02", ProjectCode = "P2026", MuhRefCode = "R01"
        };
        // Writes the slip for the saved row before the window exists, and the test requires an
        // empty return. Its codes differ from what matching gives, so reading them back shows that
        // saved values win.
        Assert.Equal("", P.HavaleEftVirmanFisiOlustur(saved));
        // Gives TX1026 the Sent status in the voucher-type table, which the form shows as
        // Aktarıldı.
        P.VoucherTypeTable.InsertTable("TX1026", 1, (int)TransactionStatus.Sent);
        // PLASIYER is set to 'H' before opening, and with it colPlasiyerCode stays hidden, as
        // asserted below.
        new DataAccessHelper(TestEnvironment.DatabaseFile).ExecuteNonQuery("UPDATE PARAMETRE SET DEGER = 'H' WHERE ADI = 'PLASIYER'");
        // A stored grouping index of 0 must come back as the combo's selection.
        P.EhoSettingsTable.InsertUpdate(new EhoSettingsModel { SettingKey = "TransactionAsGroupComboIndex", SettingValue = "0" });

        var form = H.Open("102", reset: false);
        // Account 102 lists six rows for the default dates.
        Assert.Equal(6, Rows(form).Count);
        var r = Row(form, "TX1004"); // matched by IBAN; the cloud's rate (DOVIZKUR: 34.44)
        // The expected missing-field texts keep a leading comma when none of the codes listed
        // before the later fields is missing.
        Assert.Equal(("Havale/EFT Fişi", "320.01.001", 34.1896, "USD", "Eksik Bilgi", ",ProjectCode,MuhRefCode"), (r.FicheType, r.ErpCustomerCode, r.CurrencyRate.Value, r.OppositeCurr, r.Status, r.MissingField));
        r = Row(form, "TX1011"); // codes of the cloud's slip rule R-MASRAF
        Assert.Equal(("Banka İşlem Fişi", "780.01.001", "R01", "Banka masrafları", 34.3149, ",ProjectCode"), (r.FicheType, r.AccountingCode, r.MuhRefCode, r.GeneralExplanation, r.CurrencyRate.Value, r.MissingField));
        r = Row(form, "TX1026");
        // A saved row reads back the slip number written above.
        Assert.NotEqual("", r.ErpFicheNo);
        // Every code comes from the saved record, not from matching. The saved OppositeCurrType 1
        // reads back as EUR with its amount 36.5, and nothing is reported missing.
        Assert.Equal(("Aktarıldı", "", "120.01.002", "P02", "P2026", "R01", 34.5, "EUR", 36.5), (r.Status, r.MissingField, r.ErpCustomerCode, r.PlasiyerCode, r.ProjectCode, r.MuhRefCode, r.CurrencyRate.Value, r.OppositeCurr, r.OppositeCurrAmount.Value));
        // For one account, the project, accounting-reference and rate columns show, while the
        // sales-rep and IBAN columns stay hidden.
        Assert.Equal((true, true, false, true, false), (Shown(form, "colProjectCode"), Shown(form, "colMuhRefCode"), Shown(form, "colPlasiyerCode"), Shown(form, "colCurrencyRate"), Shown(form, "colAccountIban")));
        Assert.Equal(0, H.Get<ComboBoxEdit>(form, "comboAsGrouping").SelectedIndex);
        // Opening must raise no message box.
        Assert.Empty(H.Messages);
        form.Close();
    }

    [Fact]
    public void List_AllAccountsWithBankColumns_DatesSent_CheckBoxesHideSavedAndShowBalance()
    {
        // Only one account is shown before listing, so the bank-name and balance columns are
        // hidden.
        var form = H.Open("101");
        Assert.False(Shown(form, "colAccountBankName") || Shown(form, "colStringBalance"));
        var ready = Row(form, "TX1019");
        // TX1019 is written as a slip before listing, so the all-accounts listing must show it as
        // Aktarıldı.
        Assert.Equal("", P.HavaleEftVirmanFisiOlustur(ready));

        // Picking all banks switches the account box to all accounts.
        Pick(H.Get<ComboBox>(form, "bankSelectorComboBox"), "Tüm Bankalar");
        Assert.Equal("Tüm Hesaplar", H.Get<ComboBox>(form, "accountSelectorComboBox").Text);
        List(form);
        Assert.Equal(30, Rows(form).Count);
        // The IBANs of all three accounts appear, and with them the bank-name and IBAN columns
        // turn on.
        Assert.Equal(3, Rows(form).Select(x => x.AccountIban).Distinct().Count());
        Assert.True(Shown(form, "colAccountBankName") && Shown(form, "colAccountIban"));
        Assert.Equal("Aktarıldı", Row(form, "TX1019").Status);

        // With chcShowErpRecords checked, rows already written (TX1019 here) are left out. The
        // balance box turns on the balance column.
        H.Get<CheckBox>(form, "chcShowErpRecords").Checked = true;
        H.Get<CheckBox>(form, "chcShowBalanceColumn").Checked = true;
        // Moving the start to 1 December keeps the end date from opening, 11 December, so eleven
        // days of rows remain.
        H.Get<DateEdit>(form, "dtStart").EditValue = new DateTime(2026, 12, 1);
        List(form);
        // TX1019 .. TX1030 lie in December; the saved TX1019 is hidden.
        Assert.Equal(Enumerable.Range(1020, 11).Select(n => "TX" + n), Rows(form).Select(x => x.UniqueId).OrderBy(x => x));
        Assert.True(Shown(form, "colStringBalance"));
        Assert.Empty(H.Messages);
        form.Close();
    }

    /// <summary>
    /// The span is counted in days between the dates. From 2026-06-13 to 2026-12-11 is 17 + 31 + 31
    /// + 30 + 31 + 30 + 11 = 181 days, which is refused, while a start one day later gives 180 and
    /// lists.
    /// </summary>
    [Theory]
    [InlineData(null, "2026-12-11", false)] // required
    [InlineData("2026-12-11", "2026-12-01", false)] // start after end
    [InlineData("2026-06-13", "2026-12-11", false)] // 181 days
    [InlineData("2026-06-14", "2026-12-11", true)] // 180 days
    public void List_DatesRequired_StartNotAfterEnd_AtMost180Days(string start, string end, bool listed)
    {
        var form = H.Open("101");
        var before = Rows(form);
        // A null start leaves the date empty, which is the required-date case.
        H.Get<DateEdit>(form, "dtStart").EditValue = start;
        H.Get<DateEdit>(form, "dtEnd").EditValue = end;
        List(form);
        // Listed means the grid got a new list; a refused listing keeps the old one.
        Assert.Equal(listed, !ReferenceEquals(before, Rows(form)));
        // Refusals raise no message box either.
        Assert.Empty(H.Messages);
        form.Close();
    }

    [Theory]
    [InlineData("TR000000000000000000000001", "77777777", "TL", true)]
    [InlineData("TR000000000000000000000001", "12345001", "TL", false)] // account number known
    [InlineData(Halk, "", "USD", true)] // IBAN known in another currency
    public void List_AccountUnknownToErp_GetsTheMessage(string iban, string accountNo, string currency, bool refused)
    {
        var form = H.Open("0");
        // Messages from opening are cleared, so only those of the listing below are checked.
        H.Messages.Clear();
        // The extra account goes straight into the form's private list. The cases show the ERP
        // check weighs IBAN, account number and currency together: an unknown IBAN and number is
        // refused, a known number passes, and a known IBAN in another currency is refused.
        H.Get<List<AccountInformation>>(form, "_accountInformationList").Add(new AccountInformation
        {
            AccountId = "101", BankId = "67", BankCode = "YapiKredi", BankName = "Yapı Kredi Bankası", Iban = iban, AccountNo = accountNo, Currency = currency, IdmToken = "demo-token"
        });
        Pick(H.Get<ComboBox>(form, "bankSelectorComboBox"), "Yapı Kredi Bankası");
        Pick(H.Get<ComboBox>(form, "accountSelectorComboBox"), iban);
        var before = Rows(form);
        List(form);
        Assert.Equal(refused, H.Messages.Any(m => m.Contains("ERP banka hesapları arasında bulunamamıştır")));
        // A refused listing ends with 30 rows, an accepted one with 14.
        Assert.Equal(refused ? 30 : 14, Rows(form).Count);
        form.Close();
    }

    /// <summary>The session ends (the cloud answers 401) while the window opens or lists: the dashboard is refreshed once and
    /// the window closes with its loading screen, showing no message after that.</summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SessionEnded_OnOpenOrList_ClosesTheWindowQuietly(bool onOpen)
    {
        // Counts the calls of the dashboard callback handed to Open.
        int refreshed = 0;
        // The database is reset once up front, because both Open calls pass reset false and one of
        // them runs inside the ended session.
        TestEnvironment.ResetDatabase();
        // In the list case the window opens normally first. In the open case, form is assigned
        // inside the lambda below.
        var form = onOpen ? null : H.Open("101", reset: false, refreshDashboard: () => refreshed++);
        H.Messages.Clear();
        TestEnvironment.WithSessionEnded(() =>
        {
            if (onOpen)
                form = H.Open("101", reset: false, refreshDashboard: () => refreshed++);
            else
                H.Click(form, "GetDataButton_Click");
            // Processes pending window messages while the session is still ended.
            Application.DoEvents();
        });
        // Both cases need exactly one refresh and a disposed window.
        Assert.Equal((1, true), (refreshed, form.IsDisposed));
        // The loading screen must be gone as well.
        Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.Name == "loadingScreen");
        Assert.Empty(H.Messages);
    }

    [Fact]
    public void Close_StoresGroupingChoice_NewWindowGetsItBack()
    {
        var form = H.Open("101");
        foreach (int index in new[] { 0, 1 })
        {
            // Sets the index through the single ComboBox inside the ComboBoxEdit, as a user's pick
            // would.
            H.Get<ComboBoxEdit>(form, "comboAsGrouping").Controls.OfType<ComboBox>().Single().SelectedIndex = index;
            // Closing writes the index as text under TransactionAsGroupComboIndex, and a new
            // window opened without reset must select it again. Trying both 0 and 1 means no fixed
            // index can pass.
            form.Close();
            Assert.Equal(index.ToString(), P.EhoSettingsTable.SelectAll().Single(s => s.SettingKey == "TransactionAsGroupComboIndex").SettingValue);
            form = H.Open("101", reset: false);
            Assert.Equal(index, H.Get<ComboBoxEdit>(form, "comboAsGrouping").SelectedIndex);
        }
        form.Close();
    }

    /// <summary>codes: B bank, C customer, K cheque, A accounting, S safe, BA bank accounting, X project + sales rep + accounting
    /// reference, O opposite currency USD without amount, N non-transferable.</summary>
    [Theory]
    [InlineData(1, "X", "Eksik Bilgi", "ErpCustomerCode,ErpBankCode")]
    [InlineData(1, "C", "Eksik Bilgi", ",ProjectCode,PlasiyerCode,MuhRefCode")]
    [InlineData(1, "B X", "Kaydedilebilir", "")]
    [InlineData(1, "C X O", "Eksik Bilgi", ",OppositeCurrAmount")]
    [InlineData(2, "C X", "Eksik Bilgi", "ErpBankCode")]
    [InlineData(3, "X", "Eksik Bilgi", "AccountingCode")]
    [InlineData(4, "K", "Kaydedilebilir", "")]
    [InlineData(5, "X", "Eksik Bilgi", "ErpCheckBillNo")]
    [InlineData(7, "B X", "Eksik Bilgi", "ErpSafeDepositCode")]
    [InlineData(10, "A", "Eksik Bilgi", "BankAccountingCode,ProjectCode,MuhRefCode")]
    [InlineData(10, "A BA X", "Kaydedilebilir", "")]
    [InlineData(1, "N", "Aktarılmayacak", "")]
    public void Status_AndMissingFields_PerVoucherType(int type, string codes, string status, string missing)
    {
        var form = H.Open("101");
        var c = codes.Split(' ');
        // Each code named in the case gives the text CODE, and every other one an empty string.
        string Code(string key) => c.Contains(key) ? "CODE" : "";
        // O makes the opposite currency USD (type 2) with no amount; otherwise it is TL like the
        // row.
        var row = new NetsisAccountSummaryData { Currency = "TL", OppositeCurrType = c.Contains("O") ? 2 : 0, OppositeCurr = c.Contains("O") ? "USD" : "TL" };
        // The argument between A and S is always empty here. For example, type 1 with C X O has
        // every code but the opposite amount, giving Eksik Bilgi and ,OppositeCurrAmount. N gives
        // Aktarılmayacak with nothing missing.
        Assert.Equal(status, form.GetSummaryStatusText(type, Code("B"), Code("C"), Code("K"), Code("A"), "", Code("S"), Code("X"), Code("X"), Code("X"),
            out string missingField, c.Contains("N"), row, Code("BA")));
        Assert.Equal(missing, missingField);
        form.Close();
    }

    /// <summary>Result: bank | customer | accounting | bank accounting | safe | card | sales rep.</summary>
    [Theory]
    [InlineData(1, "R-EFT", "", "33334444", "", "|120.01.001|||||P01")] // the rule's customer beats the matched one
    [InlineData(1, "", Halk, "", "VKN 3333333333", "|120.01.003|||||")] // no rule: the matched customer beats the matched bank
    [InlineData(1, "R-BANK", "TR450001000000000011112222", "", "", "HALK-TL||||||P02")] // the rule's bank beats the matched customer
    [InlineData(1, "R-BOTH", Halk, "", "", "|120.01.002|||||P02")] // the rule's customer beats both banks; its sales rep
    [InlineData(2, "R-EFT", Halk, "", "", "HALK-TL||||||P01")] // Virman: the bank beats the rule's customer
    [InlineData(10, "", Halk, "", "", "||102.09.001|102.01.001|||")] // journal: matched counter and own accounting codes
    [InlineData(10, "R-YEV", Halk, "", "", "||689.01.001|102.01.001|||")] // the rule's accounting code beats the matched one
    [InlineData(7, "R-KASA", Halk, "", "", "YKB-TL||||K01||P02")] // safe slip: own account and the rule's safe
    [InlineData(1, "R-KASA", Halk, "", "", "HALK-TL||||||P02")] // the rule's safe dropped for other types
    [InlineData(3, "R-KK", "", "", "", "||||||")] // the rule's card dropped for other types
    public void Codes_RuleSettingsBeforeMatching_OnlyWhereTheTypeTakesThem(int type, string rule, string iban, string accountNo, string description, string expected)
    {
        var form = H.Open("101");
        // This list already holds the rules the form loaded, R-EFT, R-YEV, R-KASA and R-KK among
        // them; R-BANK and R-BOTH are added for these cases.
        var rules = H.Get<FirmSettings>(form, "_firmSettings").SlipSettings;
        rules.Add(new TransactionSlipSetting { Id = "R-BANK", VoucherType = 1, ErpBankCode = "HALK-TL", PlasiyerCode = "P02" });
        rules.Add(new TransactionSlipSetting { Id = "R-BOTH", VoucherType = 1, ErpBankCode = "ISB-TL", ErpCustomerCode = "120.01.002", IsPlasiyerCodeFromCurrentAccount = true });
        // The transaction uses the same type as new and old voucher type. Its own IBAN is Ykb, and
        // the counterpart is given by IBAN, account number or description.
        var transaction = new BankAccountTransactionResponse
        {
            Id = "X1", AccountId = "101", AccountCurrency = "TL", AccountIban = Ykb, AccountNumber = "12345001", Time = new DateTime(2026, 12, 9), Type = "Debit", Amount = -100,
            CurrencyCode = "TRY", Description = description, OppositeIban = iban, OppositeAccountNumber = accountNo, RuleId = rule,
            TransactionVoucherType = (TransactionVoucherType)type, TransactionOldVoucherType = (TransactionVoucherType)type
        };
        // BindDataToTable is called directly instead of listing, so the grid holds just this one
        // row.
        H.Call(form, "BindDataToTable", new List<BankAccountTransactionResponse> { transaction });
        var r = Rows(form).Single();
        // For example, type 2 with R-EFT and Halk gives HALK-TL||||||P01: for Virman the matched
        // bank wins over the rule's customer, yet the rule's sales rep P01 stays.
        Assert.Equal(expected, string.Join("|", r.ErpBankCode, r.ErpCustomerCode, r.AccountingCode, r.BankAccountingCode, r.ErpSafeDepositCode, r.ErpCreditCardNo, r.PlasiyerCode));
        form.Close();
    }

    [Theory]
    [InlineData("MB", -1, 2, "2026-12-09", 34.6927, UserCurrencyResourceType.TCMB)] // the cloud's rates of the listing
    [InlineData("MB", -1, 2, "2026-12-20", 34.896, UserCurrencyResourceType.TCMB)] // outside them: asked of the cloud's TCMB route
    [InlineData("ERP", -1, 2, "2026-12-09", 34.77, UserCurrencyResourceType.ERP)] // DOVIZKUR, first rate kind
    [InlineData("ERP", 2, 1, "2026-12-09", 36.656, UserCurrencyResourceType.ERP)] // EUR (ERP number 1), rate kind 2
    [InlineData("MB", -1, 0, "2026-12-09", 1, UserCurrencyResourceType.ERP)] // TL
    [InlineData("XX", 0, 2, "2026-12-09", 0, UserCurrencyResourceType.TCMB)] // unknown source
    public void Rate_BySourceCurrencyAndDay(string source, int erpType, int erpCurrency, string day, double rate, UserCurrencyResourceType from)
    {
        var form = H.Open("101");
        // Only the source and the ERP rate kind are set; the cases use -1 for the first rate kind.
        H.Get<FirmSettings>(form, "_firmSettings").CurrencySettings = new CurrencySettings { CurrencyGetOption = source, CurrencyERPType = erpType };
        // For example, source MB on 2026-12-09 for ERP currency 2 gives 34.6927 from the listing's
        // rates, marked TCMB. On 2026-12-20, outside those rates, the cloud's TCMB route gives
        // 34.896. Currency 0 (TL) gives 1, marked ERP.
        Assert.Equal((rate, from), (form.GetCurrencyValue(DateTime.Parse(day), erpCurrency, out var resource), resource));
        form.Close();
    }

    /// <summary>Result: row currency (ERP) | its rate | opposite currency (ERP) | name | opposite rate | may change.</summary>
    [Theory]
    [InlineData("TL", 1, "", "320.01.001", "", "0||2|USD|34.6927|False")] // TL row to a USD customer: the opposite rate
    [InlineData("USD", 1, "", "120.01.001", "", "2|34.6927|0|TL||False")] // USD row to a TL customer
    [InlineData("EUR", 2, "GRN-USD", "120.01.001", "", "1|36.6413|2|USD|34.6927|False")] // the bank's currency before the customer's
    [InlineData("TL", 3, "", "320.01.001", "", "0||2|USD||False")] // opposite rate only for types 1 and 2
    [InlineData("TL", 7, "YKB-TL", "", "K02", "0||2|USD||False")] // the safe's currency before the bank's
    [InlineData("USD", 1, "", "120.01.002", "", "2|34.6927|2|USD||True")] // foreign customer without a fixed currency
    public void CurrencyValues_OfARow_FromTheFirstFilledCode(string currency, int type, string bank, string customer, string safe, string expected)
    {
        var form = H.Open("101");
        // Makes 120.01.002 a foreign-currency customer with DOVIZTIPI 0. SetCariSabits runs after
        // the update, and the last case relies on the change.
        new DataAccessHelper(TestEnvironment.DatabaseFile).ExecuteNonQuery("UPDATE CARISABIT SET DOVIZLIMI = 'E', DOVIZTIPI = 0 WHERE CARI_KOD = '120.01.002'");
        P.SetCariSabits();
        // The row is a Credit on 2026-12-09, the day whose MB rate for currency 2 is 34.6927 in
        // the rate test.
        var k = form.GetCurrencyValuesFromRow(new NetsisAccountSummaryData
        {
            Currency = currency, VoucherType = type, ErpBankCode = bank, ErpCustomerCode = customer, ErpSafeDepositCode = safe, Type = "Credit", Date = new DateTime(2026, 12, 9)
        });
        // Invariant formats doubles with a dot, and a null amount prints as nothing. For example,
        // a TL type-1 row to 320.01.001 gives 0||2|USD|34.6927|False: no rate of its own, and the
        // customer's USD at that day's rate, which may not change.
        Assert.Equal(expected, Invariant($"{k.CurrencyType}|{k.CurrencyAmount}|{k.OppositeCurrencyType}|{k.OppositeCurrencyName}|{k.OppositeCurrencyAmount}|{k.OppositeCurrencyCanChange}"));
        form.Close();
    }
}
