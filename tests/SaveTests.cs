/*
 * Drives the real AccountSummary form through FormHarness as a user would. Open loads an account's
 * statement and keeps its grid view, and the row helpers find rows by UniqueId rather than by
 * fixed handle. Set, Select and Pick fill cells, select rows and use the lookup buttons. Save
 * queues the dialog answers before clicking, since the harness answers each dialog from that
 * queue. Results are checked in the grid, in the harness's recorded messages and in the ERP tables
 * through Erp, and Relist reloads the statement to show what persists.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using eLogoBanking.Common.DataAccess;
using eLogoBanking.Common.Models;
using fenmeLia;
using fenmeLia.Models;
using fenmeLia.UI;
using Xunit;
using H = FormHarness;

/// <summary>Mark non-transferable / undo, and save, through the real statement form.</summary>
public class SaveTests : IDisposable
{
    /// <summary>
    /// These are the texts shown in the Status column, and the rows' Status is compared against
    /// them as strings.
    /// </summary>
    const string Ready = "Kaydedilebilir", Saved = "Aktarıldı", NotSent = "Aktarılmayacak";
    /// <summary>
    /// Open sets form and view. Dispose closes the form after each test, and the null check covers
    /// a test that never opened one.
    /// </summary>
    AccountSummary form;
    GridView view;

    void Open(string account)
    {
        form = H.Open(account);
        view = H.Get<GridView>(form, "gridView");
    }

    public void Dispose() => form?.Close();

    /// <summary>
    /// Searches all data rows on every call, so the handle stays right after a relisting. First
    /// throws when the id is not listed.
    /// </summary>
    int Handle(string id) => Enumerable.Range(0, view.DataRowCount).First(i => Row(i).UniqueId == id);
    NetsisAccountSummaryData Row(int handle) => (NetsisAccountSummaryData)view.GetRow(handle);
    NetsisAccountSummaryData Row(string id) => Row(Handle(id));

    /// <summary>Writes "Field=value;…" into the row's cells as the pick buttons do.</summary>
    void Set(string id, string cells)
    {
        // Each "Field=value" pair is split on '='. "GeneralExplanation=" gives the pair
        // ("GeneralExplanation", ""), which empties the cell.
        foreach (var cell in cells.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(c => c.Split('=')))
            view.SetRowCellValue(Handle(id), cell[0], cell[1]);
    }

    void Select(params string[] ids)
    {
        // The selection is cleared first, so only the given rows are selected.
        view.ClearSelection();
        foreach (var id in ids)
            view.SelectRow(Handle(id));
    }

    /// <summary>Clicks Kaydet with the given rows selected, answers the confirmation Yes and the later prompts as given.</summary>
    void Save(string[] ids, params DialogResult[] prompts)
    {
        // The confirmation's Yes is queued first, then the later prompts in the order the form
        // shows them.
        Select(ids);
        H.AnswerMessage(DialogResult.Yes);
        foreach (var prompt in prompts)
            H.AnswerMessage(prompt);
        H.Click(form, "SaveButton_Click");
    }

    /// <summary>Picks a code with a cell's button: the lookup dialog is answered with that code.</summary>
    void Pick(string id, string field, string handler, string code)
    {
        // Focusing the row and column makes the button handler work on that cell.
        view.FocusedRowHandle = Handle(id);
        view.FocusedColumn = view.Columns[field];
        // This answer handles only LookUpForm and returns false for any other dialog, letting it
        // through. It selects the grid row whose first cell equals code and closes the dialog with
        // OK.
        H.Answer(f =>
        {
            if (!(f is LookUpForm))
                return false;
            var grid = (DataGridView)f.Controls["grid"];
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value.ToString() == code).Cells[0];
            f.DialogResult = DialogResult.OK;
            return true;
        });
        // The button handler is called directly with a null sender and a new button argument.
        H.Call(form, handler, null, new ButtonPressedEventArgs(new EditorButton()));
    }

    void Relist() => H.Click(form, "GetDataButton_Click");

    static object Erp(string sql, object args = null) => new DataAccessHelper(TestEnvironment.DatabaseFile).ExecuteScalar(sql, args);

    /// <summary>
    /// Counts distinct fiche numbers, so a voucher spread over several lines counts once.
    /// </summary>
    static int Count(string table, string id) => Convert.ToInt32(Erp("SELECT COUNT(DISTINCT FISNO) FROM " + table + " WHERE UNIQUE_ID = @Id", new { Id = id }));

    [Fact]
    public void MarkNonTransferable_AndUndo_SurviveANewListing()
    {
        // Marking rows returns a count of changed rows. Marking again counts only the one new row,
        // saving only marked rows finds nothing ready, and undoing counts all three.
        Open("101");
        Select("TX1019", "TX1005");
        H.Click(form, "SetTransactionNonTransferableMenuItem_Click");
        Assert.Equal("Seçilen 2 adet kaydın durumu güncellenmiştir", H.Messages.Last());
        Relist();
        Assert.All(new[] { "TX1019", "TX1005" }, id => Assert.True(Row(id).IsNonTransferable && Row(id).Status == NotSent));

        // Rows already marked are not counted again.
        Select("TX1019", "TX1005", "TX1025");
        H.Click(form, "SetTransactionNonTransferableMenuItem_Click");
        Assert.Equal("Seçilen 1 adet kaydın durumu güncellenmiştir", H.Messages.Last());

        // A marked row is not saved: with only marked rows selected there is nothing ready.
        Save(new[] { "TX1019", "TX1005" });
        Assert.Equal("Kaydedilebilir kayıt bulunamadı, işlemleri kontrol ediniz.", H.Messages.Last());

        Select("TX1019", "TX1005", "TX1025");
        H.Click(form, "SetTransactionTransferableMenuItem_Click");
        Assert.Equal("Seçilen 3 adet kaydın durumu güncellenmiştir", H.Messages.Last());
        Relist();
        Assert.All(new[] { "TX1019", "TX1005", "TX1025" }, id => Assert.True(!Row(id).IsNonTransferable && Row(id).Status == Ready));
    }

    [Theory]
    [InlineData(1, "TX1019", "", "ErpCustomerCode=120.01.001", "BANKALOGTRA")]
    [InlineData(2, "TX1023", "ProjectCode=P2026;PlasiyerCode=P01;MuhRefCode=R01", "ErpBankCode=HALK-TL", "BANKALOGTRA")]
    [InlineData(3, "TX1003", "ProjectCode=P2026;PlasiyerCode=P01", "AccountingCode=780.01.001", "DEKOTRA")]
    [InlineData(4, "TX1005", "", "ErpCheckBillNo=CK1001", "CEKSENDEKONT")]
    [InlineData(5, "TX1012", "DekontSeriNo=SN", "ErpCheckBillNo=SN3001", "CEKSENDEKONT")]
    [InlineData(6, "TX1014", "AccountingCode=770.01.001;PlasiyerCode=P01;MuhRefCode=R01", "AccountingCode=770.01.001", "DEKOTRA")]
    [InlineData(7, "TX1016", "ProjectCode=P2026;MuhRefCode=R01", "ErpSafeDepositCode=K01", "KASAFIS")]
    [InlineData(10, "TX1025", "", "BankAccountingCode=102.01.001", "YEVMIYE")]
    public void Save_OneReadyRowOfEachType_ShowsFicheAndComesBackSaved(int type, string id, string cells, string readBack, string table)
    {
        // For each voucher type, cells fills the fields the row still needs. readBack is a
        // "Field=value" pair read from the relisted row by reflection through H.Get.
        Open("101");
        Set(id, cells);
        Assert.Equal(type, Row(id).VoucherType);
        Assert.Equal(Ready, Row(id).Status);
        Save(new[] { id });

        var row = Row(id);
        Assert.StartsWith("Hesap ekstresi kayıtlarına ait fiş oluşturma süreci tamamlandı.", H.Messages.Last());
        Assert.Equal(Saved, row.Status);
        Assert.Equal("Aktarım Yapıldı", row.TransactionResult);
        // The fiche number shown in the grid must equal the FISNO stored for that row in the
        // type's table.
        Assert.Equal(Erp("SELECT FISNO FROM " + table + " WHERE UNIQUE_ID = @Id", new { Id = id }).ToString(), row.ErpFicheNo);
        string fiche = row.ErpFicheNo, project = row.ProjectCode;

        Relist();
        row = Row(id);
        Assert.Equal((Saved, fiche, type, project), (row.Status, row.ErpFicheNo, row.VoucherType, row.ProjectCode));
        string[] field = readBack.Split('=');
        Assert.Equal(field[1], H.Get<string>(row, field[0]));
    }

    [Fact]
    public void Save_Grouped_OneVoucherPerAccountTypeAndDay_WithTheGroupDescription()
    {
        Open("101");
        // Index 0 of comboAsGrouping is the setting under which the same-day bank slips below
        // share a voucher.
        H.Get<DevExpress.XtraEditors.ComboBoxEdit>(form, "comboAsGrouping").SelectedIndex = 0;
        // Two ready rows of 2026-12-01 become bank slips (the rule gives the accounting code and serial); one of 2026-11-17 already is one.
        Set("TX1021", "ErpBankCode=GRN-USD;ProjectCode=P2026;PlasiyerCode=P01;MuhRefCode=R01");
        Select("TX1019", "TX1021");
        // The slip type dialog is answered with "Banka İşlem Fişi" and Yes, so the menu item turns
        // both selected rows into bank slips.
        H.Answer(f =>
        {
            if (!(f is ChangeSlipTypeForm))
                return false;
            ((ListBox)f.Controls["slipTypeList"]).SelectedItem = "Banka İşlem Fişi";
            f.DialogResult = DialogResult.Yes;
            return true;
        });
        H.Click(form, "BankSlipMenuItem_Click");
        foreach (var id in new[] { "TX1019", "TX1021", "TX1003" })
            Set(id, "ProjectCode=P2026;PlasiyerCode=P01;GeneralExplanation=");
        Save(new[] { "TX1019", "TX1021", "TX1003" });

        Assert.Equal(Saved, Row("TX1019").Status);
        // The two rows of the same day share one fiche; TX1003, from another day, gets its own.
        Assert.Equal(Row("TX1019").ErpFicheNo, Row("TX1021").ErpFicheNo);
        Assert.NotEqual(Row("TX1019").ErpFicheNo, Row("TX1003").ErpFicheNo);
        Assert.Equal(1L, Erp("SELECT COUNT(DISTINCT FISNO) FROM DEKOTRA WHERE UNIQUE_ID IN ('TX1019', 'TX1021')"));
        // Different descriptions give "bank name / type"; a group whose rows agree keeps the description.
        Assert.Equal("Yapı Kredi Bankası / Banka İşlem Fişi", Row("TX1021").GeneralExplanation);
        Assert.Equal("EFT masrafı", Row("TX1003").GeneralExplanation);

        Relist();
        Assert.Equal((Saved, 3, "780.01.001", "Yapı Kredi Bankası / Banka İşlem Fişi"),
            (Row("TX1019").Status, Row("TX1019").VoucherType, Row("TX1019").AccountingCode, Row("TX1019").GeneralExplanation));
    }

    [Fact]
    public void Save_FailingRows_ShowWhyInTheResultColumn()
    {
        // Both rows lack the rule's serial number. They stay Ready with the serial message and no
        // fiche, and neither table gets a voucher.
        Open("101");
        H.Get<DevExpress.XtraEditors.ComboBoxEdit>(form, "comboAsGrouping").SelectedIndex = 0;
        // A bill row (saved one by one) and a bank slip row (grouped) without the serial number of a rule.
        Set("TX1018", "AccountingCode=770.01.001;ProjectCode=P2026;PlasiyerCode=P01;MuhRefCode=R01");
        Save(new[] { "TX1012", "TX1018" });

        string serial = "Dekont Seri No bilgisi zorunludur. Lütfen Online Hesap Özeti Uygulaması -> Kural Tanımları ekranından doldurunuz.";
        Assert.All(new[] { "TX1012", "TX1018" }, id => Assert.Equal((Ready, serial, ""), (Row(id).Status, Row(id).TransactionResult, Row(id).ErpFicheNo)));
        Assert.Equal("Hesap ekstresi kayıtlarına ait fiş oluşturulamadı. Lütfen hataları kontrol ediniz.", H.Messages.Last());
        Assert.Equal(0, Count("CEKSENDEKONT", "TX1012") + Count("DEKOTRA", "TX1018"));
    }

    /// <summary>The virement from Yapı Kredi to İş Bankası appears on both accounts' statements: the row saved second repeats
    /// the first. So does the exchange from Garanti USD to Yapı Kredi TL, found in the bank account's currency only.</summary>
    [Theory]
    [InlineData(true, "TX1009", "TX1010", "", "20.000,00 TL'lik")]
    [InlineData(false, "TX1009", "TX1010", "", "20.000,00 TL'lik")]
    [InlineData(false, "TX1020", "TX1021", "YKB-TL", "500,00 USD'lik")]
    public void Save_RepeatTransfer_AsksFirst_YesSaves_NoMarksNonTransferable(bool yes, string a, string b, string bankOfA, string amount)
    {
        Open("0");
        foreach (var id in new[] { a, b })
            Set(id, "ProjectCode=P2026;PlasiyerCode=P01;MuhRefCode=R01");
        // Only the exchange case sets the banks crosswise: each row's ERP bank is the other side's
        // account.
        if (bankOfA != "")
        {
            Set(a, "ErpBankCode=" + bankOfA);
            Set(b, "ErpBankCode=" + Row(a).NetHesCode);
            view.SetRowCellValue(Handle(a), "CurrencyRate", 34.03); // 500 USD bought 17,015 TL
        }
        // The repeat prompt comes for whichever of the pair is saved second, which is the later
        // one in the grid.
        string first = Handle(a) < Handle(b) ? a : b, second = first == a ? b : a;
        // Remembers the message count so only messages from this save are searched.
        int seen = H.Messages.Count;
        Save(new[] { a, b }, yes ? DialogResult.Yes : DialogResult.No);

        Assert.Contains(H.Messages.Skip(seen), m => m.EndsWith(amount + " fiş daha önce oluşturulmuştur. Tekrar Oluşturmak istediğinize emin misiniz ?"));
        Assert.Equal(Saved, Row(first).Status);
        // Yes writes a second voucher. No writes none and marks the row non-transferable, which
        // still holds after relisting.
        Assert.Equal(yes ? 1 : 0, Count("BANKALOGTRA", second));
        Relist();
        Assert.Equal((yes ? Saved : NotSent, !yes), (Row(second).Status, Row(second).IsNonTransferable));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Save_Transfers_UpdatePickedCards_AndOpenTheSpecialAccountScreenOnce(bool bankCodeUpdateSetting)
    {
        Open("103");
        // The setting is changed on the form's own settings object before saving, so the save
        // reads the new value.
        H.Get<FirmSettings>(form, "_firmSettings").NotificationSettings.IsTransferFicheErpBankCodeUpdate = bankCodeUpdateSetting;
        Pick("TX1006", "ErpCustomerCode", "GetErpCustomerCodeRepoItemButtonEdit_ButtonClick", "120.01.003");
        Pick("TX1010", "ErpBankCode", "GetErpBankCodeRepoItemButtonEdit_ButtonClick", "HALK-TL");
        foreach (var id in new[] { "TX1006", "TX1010", "TX1015" })
            Set(id, "ProjectCode=P2026;PlasiyerCode=P01;MuhRefCode=R01");
        Save(new[] { "TX1006", "TX1010", "TX1015" });

        Assert.All(new[] { "TX1006", "TX1010", "TX1015" }, id => Assert.Equal(Saved, Row(id).Status));
        // After saving, the customer card of the picked code 120.01.003 holds this IBAN.
        Assert.Equal("TR990001000000000099990000", Erp("SELECT IBAN FROM CARISABIT WHERE CARI_KOD = '120.01.003'"));
        // A picked bank code updates the bank card unless the setting is on for a virement (then only rows without a receiver IBAN do).
        Assert.Equal(bankCodeUpdateSetting ? "TR330001200000000044440004" : "TR120006701000000012345001", Erp("SELECT IBAN FROM BNKHESSABIT WHERE NETHESKODU = 'HALK-TL'"));
        // Both TX1006 and TX1015 go to the special account 120.01.003: its host screen opens once.
        var screens = Application.OpenForms.Cast<Form>().Where(f => f.Text.StartsWith("Host screen")).ToList();
        // The host screens are closed before the assertion, so a failure leaves no window open.
        screens.ForEach(f => f.Close());
        Assert.Equal(new[] { "Host screen 5/14 [120.01.003]" }, screens.Select(f => f.Text));
    }
}
