/*
 * Tests that drive the account summary form through its own event handlers, menu items and
 * buttons, while FormHarness answers the modal dialogs and message boxes they open. Each test
 * opens the form for one account and finds grid rows by UniqueId. It then retypes slips, picks
 * codes through lookup dialogs or bulk-assigns codes, and asserts row fields, Status, MissingField
 * and the messages shown. A dialog answer must be registered before the action that opens the
 * dialog. Open must run first because every helper reads the form and grid fields it sets.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using eLogoBanking.Common.DataAccess;
using fenmeLia;
using fenmeLia.Models;
using fenmeLia.UI;
using Xunit;

/// <summary>On the real statement form: change slip type, pick codes per cell, bulk assign.</summary>
public class SlipTypeAndCodeTests : IDisposable
{
    /// <summary>
    /// The two Status texts a row can show: Ready when it can be saved, Missing when MissingField
    /// still lists codes.
    /// </summary>
    const string Ready = "Kaydedilebilir", Missing = "Eksik Bilgi";
    AccountSummary form;
    GridView grid;

    /// <summary>
    /// Every test calls this before any helper. Messages is cleared so that anything shown while
    /// the form loads cannot satisfy a later Contains or sequence assert.
    /// </summary>
    void Open(string account)
    {
        form = FormHarness.Open(account);
        grid = FormHarness.Get<GridView>(form, "gridView");
        FormHarness.Messages.Clear();
    }

    /// <summary>
    /// xUnit runs this after each test. Answers that no dialog consumed are dropped here so they
    /// cannot answer a dialog in the next test.
    /// </summary>
    public void Dispose()
    {
        FormHarness.DropAnswers();
        form?.Close();
    }

    /// <summary>
    /// Scans handles 0 to DataRowCount-1 on every call instead of caching them. First throws when
    /// no row has the id, which fails the test.
    /// </summary>
    int H(string id) => Enumerable.Range(0, grid.DataRowCount).First(h => R(h).UniqueId == id);
    NetsisAccountSummaryData R(int handle) => (NetsisAccountSummaryData)grid.GetRow(handle);
    NetsisAccountSummaryData R(string id) => R(H(id));
    /// <summary>
    /// Reads the cell through the grid, and a null value comes back as "". This is why the asserts
    /// compare missing codes with the empty string.
    /// </summary>
    string Field(string id, string field) => grid.GetRowCellValue(H(id), field)?.ToString() ?? "";

    void Select(params string[] ids)
    {
        grid.ClearSelection();
        foreach (string id in ids)
            grid.SelectRow(H(id));
        // Focus goes to the first id, so calling this with no ids throws.
        grid.FocusedRowHandle = H(ids[0]);
    }

    /// <summary>Fills the codes a row still lacks so it is Ready (the grid unselects rows painted as missing).</summary>
    void Complete(params string[] ids)
    {
        // Writes through SetRowCellValue, as an edit would, so the grid's change handling sees
        // each code.
        foreach (string id in ids)
            foreach (var (field, code) in new[] { ("ProjectCode", "P2026"), ("PlasiyerCode", "P02"), ("MuhRefCode", "R01") })
                grid.SetRowCellValue(H(id), field, code);
    }

    /// <summary>Right-click: the menu opens for the selection, the item must be offered, then it is clicked.</summary>
    void Menu(string item)
    {
        // Calls the opening handler directly with a fresh CancelEventArgs, as a right-click would,
        // so the items are enabled or disabled for the current selection before they are checked.
        FormHarness.Call(form, "contextMenuStrip1_Opening", form, new CancelEventArgs());
        var menuItem = FormHarness.Get<ToolStripMenuItem>(form, item);
        // An item in a submenu also needs its parent enabled. A top-level item has no OwnerItem,
        // so only its own flag counts. The item name serves as the failure message.
        Assert.True(menuItem.Enabled && (menuItem.OwnerItem?.Enabled ?? true), item);
        menuItem.PerformClick();
    }

    void Cell(string handler, string id, ButtonPredefines kind = ButtonPredefines.Ellipsis)
    {
        grid.FocusedRowHandle = H(id);
        // The handler acts on the focused row set just above. The button kind is Ellipsis unless a
        // test passes another kind.
        FormHarness.Call(form, handler, form, new ButtonPressedEventArgs(new EditorButton(kind)));
    }

    /// <summary>Confirms the slip type dialog (with the type picked, or the preselected one); returns what it showed.</summary>
    static Func<string> SlipType(string pick = null)
    {
        string shown = null;
        // The answer is a predicate: returning false leaves any other form, such as a message box,
        // to the other registered answers.
        FormHarness.Answer(f =>
        {
            if (!(f is ChangeSlipTypeForm))
                return false;
            var list = (ListBox)f.Controls["slipTypeList"];
            // Read before the pick is applied, so the returned function reports the type the
            // dialog preselected.
            shown = (string)list.SelectedItem;
            if (pick != null)
                list.SelectedItem = pick;
            f.DialogResult = DialogResult.Yes;
            return true;
        });
        // Returns a function rather than a value because the dialog only runs later, when the test
        // clicks.
        return () => shown;
    }

    /// <summary>Selects the row of the code in the lookup and presses OK.</summary>
    static void Pick(string code) => FormHarness.Answer(f =>
    {
        if (!(f is LookUpForm))
            return false;
        var rows = (DataGridView)f.Controls["grid"];
        // Matches the code against the first column's text, and setting CurrentCell selects that
        // row. First throws if the lookup lacks the code.
        rows.CurrentCell = rows.Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value.ToString() == code).Cells[0];
        f.DialogResult = DialogResult.OK;
        return true;
    });

    [Fact]
    public void ChangeSlipType_Button_RetypesSelectedUnrecordedRows_AppliesRuleAndRate()
    {
        Open("102");
        Complete("TX1026", "TX1004");
        // Gives TX1017 a fiche number and a transferred status so that it counts as recorded. The
        // assert below expects its type 7 to be left as it was.
        grid.SetRowCellValue(H("TX1017"), "ErpFicheNo", "7");
        grid.SetRowCellValue(H("TX1017"), "Status", "Aktarıldı");
        Select("TX1004");
        // Setting TX1004 non-transferable shows a message box, so the OK answer is registered
        // before the menu click.
        FormHarness.AnswerMessage(DialogResult.OK);
        Menu("setTransactionNonTransferableMenuItem");
        double? rate = R("TX1026").CurrencyRate;
        // Overwrites the rate so the assert can show that retyping restores the earlier rate
        // rather than keeping 1.0.
        grid.SetRowCellValue(H("TX1026"), "CurrencyRate", 1.0);
        Select("TX1026", "TX1017", "TX1004");
        var shown = SlipType("Banka İşlem Fişi");

        FormHarness.Get<Button>(form, "changeSlipTypeButton").PerformClick();

        Assert.Equal("Havale/EFT Fişi", shown());
        var row = R("TX1026");
        // After retyping to type 3, the customer code is cleared, the rule's accounting code and
        // explanation are applied, R01 survives, and project and plasiyer are listed as missing.
        Assert.Equal((3, "", "780.01.001", "R01", "R-MASRAF", "Banka masrafları", Missing, ",ProjectCode,PlasiyerCode"),
            (row.VoucherType, row.ErpCustomerCode, row.AccountingCode, row.MuhRefCode, row.TransactionSlipSettings?.Id, row.GeneralExplanation, row.Status, row.MissingField));
        Assert.Equal(rate, row.CurrencyRate);
        // Only TX1026 changes: the recorded TX1017 keeps type 7, and the non-transferable TX1004
        // keeps type 1, its customer code and its status.
        Assert.Equal((7, 1, "320.01.001", "Aktarılmayacak"), (R("TX1017").VoucherType, R("TX1004").VoucherType, R("TX1004").ErpCustomerCode, R("TX1004").Status));
        Assert.Contains("Seçilen kayıtların fiş türü başarıyla değiştirilmiştir.", FormHarness.Messages);
    }

    [Theory]
    [InlineData("remittalOrEftSlipMenuItem", "TX1012", 1, Ready, "ErpCustomerCode", "120.01.001")]
    [InlineData("virementSlipMenuItem", "TX1019", 2, Missing, "MissingField", "ErpBankCode,ProjectCode,PlasiyerCode,MuhRefCode")]
    [InlineData("bankSlipMenuItem", "TX1019", 3, Missing, "AccountingCode", "780.01.001")]
    [InlineData("checkSlipMenuItem", "TX1012", 4, Missing, "MissingField", "ErpCheckBillNo")]
    [InlineData("billSlipMenuItem", "TX1005", 5, Missing, "MissingField", "ErpCheckBillNo")]
    [InlineData("creditCardSlipMenuItem", "TX1025", 6, Missing, "ErpCreditCardNo", "4543000011112222")]
    [InlineData("safeDepositSlipMenuItem", "TX1019", 7, Missing, "ErpSafeDepositCode", "K01")]
    [InlineData("perDiemSlipMenuItem", "TX1019", 10, Ready, "BankAccountingCode", "102.01.001")]
    public void ChangeSlipType_EachMenuType_ReachesItsBranch(string menuItem, string id, int type, string status, string field, string value)
    {
        Open("101");
        Select(id);
        // No pick is given, so each menu item confirms the dialog with whatever it preselected.
        SlipType();
        Menu(menuItem);
        // Field reads the one column each case checks, either a code the branch filled in or its
        // MissingField list.
        Assert.Equal((type, status, value), (R(id).VoucherType, R(id).Status, Field(id, field)));
    }

    /// <summary>The credit-row skip and the bank/customer precedence follow the type picked in the dialog, not the route's:
    /// a credit row retyped to Havale/EFT stays so when credit card is picked; at most one of bank and customer code stays.</summary>
    [Theory]
    [InlineData(true, "changeSlipTypeButton", "TX1012", "Kredi Kartı Fişi")]
    [InlineData(false, "virementSlipMenuItem", "TX1023", "Havale/EFT Fişi")]
    public void ChangeSlipType_PickedTypeOtherThanTheRoute_DecidesTheChecks(bool retypedFirst, string route, string id, string pick)
    {
        Open("101");
        Complete(id);
        // In the first case the row is first retyped with the dialog's preselected type, before
        // the second retype.
        if (retypedFirst)
        {
            Select(id);
            SlipType();
            FormHarness.Get<Button>(form, "changeSlipTypeButton").PerformClick();
        }
        Select(id);
        SlipType(pick);
        if (route == "changeSlipTypeButton")
            FormHarness.Get<Button>(form, route).PerformClick();
        else
            Menu(route);
        var row = R(id);
        // Both routes end as Havale/EFT and Ready, with the bank code empty and the customer code
        // kept.
        Assert.Equal((1, Ready, "", "120.01.001", "Havale/EFT Fişi"), (row.VoucherType, row.Status, row.ErpBankCode ?? "", row.ErpCustomerCode ?? "", Field(id, "FicheType")));
    }

    [Fact]
    public void PickCodes_CustomerOppositeCurrencyProjectReference_RowBecomesReady()
    {
        Open("101");
        // The answer must exist before Cell, because the handler opens the lookup as soon as it is
        // called.
        Pick("120.02.001");
        Cell("GetErpCustomerCodeRepoItemButtonEdit_ButtonClick", "TX1001");
        var row = R("TX1001");
        // Picking a customer also fills plasiyer P01, allows the opposite currency to change, and
        // leaves project and reference missing.
        Assert.Equal(("120.02.001", "P01", true, ",ProjectCode,MuhRefCode"), (row.ErpCustomerCode, row.PlasiyerCode, row.OppositeCurrencyCanChange, row.MissingField));

        Pick("2");
        Cell("getOppositeCurrencyRepoItemButtonEdit_ButtonClick", "TX1001");
        Assert.Equal((2, "USD"), (row.OppositeCurrType, row.OppositeCurr));
        Assert.True(row.OppositeCurrAmount > 30);

        Pick("P2026");
        Cell("GetProjectCodeRepoItemButtonEdit_ButtonClick", "TX1001");
        Pick("R01");
        Cell("GetMuhRefCodeRepoItemButtonEdit_ButtonClick", "TX1001");
        // Once project and reference are picked, nothing is missing and the row turns Ready.
        Assert.Equal(("P2026", "R01", Ready, ""), (row.ProjectCode, row.MuhRefCode, row.Status, row.MissingField));

        // GBP has no rate among the listing's: it is asked of the cloud, whose session has ended. The window closes and
        // nothing more is written to the row.
        double? rate = row.OppositeCurrAmount;
        Pick("3");
        // WithSessionEnded points the cloud URL at a listener that answers 401, and restores the
        // URL afterwards even if Cell throws.
        TestEnvironment.WithSessionEnded(() => Cell("getOppositeCurrencyRepoItemButtonEdit_ButtonClick", "TX1001"));
        Assert.Equal((true, rate), (form.IsDisposed, row.OppositeCurrAmount));
    }

    [Theory]
    [InlineData("101", "TX1021", "GetErpBankCodeRepoItemButtonEdit_ButtonClick", "GRN-USD", "ErpBankCode", ",ProjectCode,PlasiyerCode,MuhRefCode")]
    [InlineData("103", "TX1022", "GetErpAccountingCodeRepoItemButtonEdit_ButtonClick", "770.01.001", "AccountingCode", ",ProjectCode,PlasiyerCode,MuhRefCode")]
    [InlineData("101", "TX1025", "GetBankAccountingCodeRepoItemButtonEdit_ButtonClick", "102.09.001", "BankAccountingCode", "")]
    [InlineData("103", "TX1024", "getErpCreditCardNoRepoItemButtonEdit_ButtonClick", "4543000011112222", "ErpCreditCardNo", "AccountingCode,ProjectCode,PlasiyerCode,MuhRefCode")]
    [InlineData("102", "TX1017", "GetErpSafeDepositCodeRepoItemButtonEdit_ButtonClick", "K02", "ErpSafeDepositCode", ",ProjectCode,PlasiyerCode,MuhRefCode")]
    [InlineData("101", "TX1001", "GetPlasiyerCodeRepoItemButtonEdit_ButtonClick", "P02", "PlasiyerCode", ",ProjectCode,MuhRefCode")]
    public void PickCode_SetsTheCell_AndMissingFieldsFollow(string account, string id, string handler, string code, string field, string missing)
    {
        Open(account);
        Pick(code);
        // Each case picks the code from the lookup, then checks the cell and how MissingField
        // changes for that row's type.
        Cell(handler, id);
        Assert.Equal((code, missing), (Field(id, field), R(id).MissingField));
    }

    [Theory]
    [InlineData("TX1009", "GetErpCustomerCodeRepoItemButtonEdit_ButtonClick", "ErpCustomerCode", false)]
    [InlineData("TX1001", "GetErpCustomerCodeRepoItemButtonEdit_ButtonClick", "ErpCustomerCode", true)]
    [InlineData("TX1025", "GetErpBankCodeRepoItemButtonEdit_ButtonClick", "ErpBankCode", false)]
    [InlineData("TX1018", "GetErpBankCodeRepoItemButtonEdit_ButtonClick", "ErpBankCode", false)]
    [InlineData("TX1005", "GetProjectCodeRepoItemButtonEdit_ButtonClick", "ProjectCode", false)]
    [InlineData("TX1012", "GetMuhRefCodeRepoItemButtonEdit_ButtonClick", "MuhRefCode", false)]
    [InlineData("TX1025", "GetPlasiyerCodeRepoItemButtonEdit_ButtonClick", "PlasiyerCode", false)]
    [InlineData("TX1001", "GetErpAccountingCodeRepoItemButtonEdit_ButtonClick", "AccountingCode", false)]
    [InlineData("TX1003", "GetBankAccountingCodeRepoItemButtonEdit_ButtonClick", "BankAccountingCode", false)]
    [InlineData("TX1001", "getErpCreditCardNoRepoItemButtonEdit_ButtonClick", "ErpCreditCardNo", false)]
    [InlineData("TX1018", "GetErpSafeDepositCodeRepoItemButtonEdit_ButtonClick", "ErpSafeDepositCode", false)]
    [InlineData("TX1001", "GetErpCheckBillNoRepoItemButtonEdit_ButtonClick", "ErpCheckBillNo", false)]
    [InlineData("TX1001", "getOppositeCurrencyRepoItemButtonEdit_ButtonClick", "OppositeCurr", false)]
    public void LockedCell_OpensNoDialog_AndKeepsItsValue(string id, string handler, string field, bool saved)
    {
        Open("101");
        if (saved)
            grid.SetRowCellValue(H(id), "ErpFicheNo", "7");
        string before = Field(id, field);
        // This answer accepts any form. DropAnswers returning 1 proves no dialog consumed it, so
        // none was opened.
        FormHarness.Answer(f => { f.DialogResult = DialogResult.OK; return true; });
        Cell(handler, id);
        Assert.Equal((1, before), (FormHarness.DropAnswers(), Field(id, field)));
    }

    [Theory]
    [InlineData("101", "TX1030", false, "CK1001", "CK1001", null)]
    [InlineData("101", "TX1012", true, "CK1001", "", "Hareket tutarı ile Çek/Senet tutarı uyuşmamaktadır.")]
    [InlineData("102", "TX1004", true, "CK1001", "", "Hareket para birimi ile Çek/Senet para birimi uyuşmamaktadır.")]
    [InlineData("101", "TX1012", true, "CK5001;CK5002;CK5003", "CK5001;CK5002;CK5003", null)] // 759.65 + 1736.61 + 3.74 = 2500
    public void ChequeCell_TakesThePaper_OrRefusesOnCurrencyOrAmount(string account, string id, bool retypedWithRule, string papers, string number, string message)
    {
        Open(account);
        var erp = new DataAccessHelper(TestEnvironment.DatabaseFile);
        // Adds three papers to the test database whose amounts add up to 2500, the sum the last
        // case selects.
        foreach (var (no, amount) in new[] { ("CK5001", 759.65), ("CK5002", 1736.61), ("CK5003", 3.74) })
            erp.ExecuteNonQuery(
                "INSERT INTO CEKSEN VALUES (0, @No, '120.01.001', @Amount, 0, 0, 'TL', 'TL', '2026-12-01', '', 'P2026', 'P01', 'R01', 0)", new { No = no, Amount = amount });
        // Retyping to a cheque slip applies the R-CEK rule, which shows a message that is answered
        // OK.
        if (retypedWithRule)
        {
            Complete(id);
            Select(id);
            SlipType();
            FormHarness.AnswerMessage(DialogResult.OK);
            Menu("checkSlipMenuItem");
            Assert.Equal("R-CEK", R(id).TransactionSlipSettings?.Id);
        }
        // Cleared so that only messages from the cheque cell are compared at the end.
        FormHarness.Messages.Clear();
        FormHarness.Answer(f =>
        {
            if (!(f is CheckBillForm))
                return false;
            foreach (ListViewItem item in ((ListView)f.Controls["checkBillList"]).Items)
                item.Checked = papers.Split(';').Contains(item.Text);
            f.DialogResult = DialogResult.OK;
            return true;
        });
        Cell("GetErpCheckBillNoRepoItemButtonEdit_ButtonClick", id);
        // A refused paper leaves the number empty and the row Missing, and a taken one leaves it
        // Ready.
        Assert.Equal((number, number == "" ? Missing : Ready), (R(id).ErpCheckBillNo, R(id).Status));
        Assert.Equal(message == null ? new string[0] : new[] { message }, FormHarness.Messages.ToArray());
    }

    [Theory]
    [InlineData("setAllCustomerCodeMenuItem", "120.01.002", "ErpCustomerCode", "TX1001,TX1019")]
    [InlineData("setAllBankCodeForHavaleEftMenuItem", "HALK-TL", "ErpBankCode", "TX1001,TX1019")]
    [InlineData("setAllBankCodeForTransferMenuItem", "GRN-USD", "ErpBankCode", "TX1009,TX1023")]
    [InlineData("setAllAccountingCodeMenuItem", "770.01.001", "AccountingCode", "TX1003,TX1025")]
    [InlineData("setAllProjectCodeMenuItem", "P2027", "ProjectCode", "TX1001,TX1019,TX1009,TX1023,TX1003,TX1025")]
    public void BulkAssign_GoesToSelectedRowsThatTakeIt_OthersLeftAlone(string menuItem, string code, string field, string takers)
    {
        Open("101");
        // Completes four rows so they become Ready, while the other four selected rows keep their
        // gaps.
        Complete("TX1001", "TX1009", "TX1023", "TX1003");
        var ids = new[] { "TX1001", "TX1019", "TX1009", "TX1023", "TX1003", "TX1025", "TX1005", "TX1012" };
        // Snapshot of each row's value, used to show that rows which do not take the code are left
        // unchanged.
        var before = ids.ToDictionary(id => id, id => Field(id, field));
        Select(ids);
        // The bulk menu item opens the lookup, so the pick is registered before the click.
        Pick(code);
        Menu(menuItem);
        foreach (string id in ids)
            Assert.Equal(takers.Split(',').Contains(id) ? code : before[id], Field(id, field));
        Assert.Contains("Seçilen kayıtlar için tanımlama işlemi yapılmıştır.", FormHarness.Messages);
    }
}
