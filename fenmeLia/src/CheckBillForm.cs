/*
 * Shows the ERP cheques or bills for the transaction's direction in a check-box list and collects
 * the ticked ones. The constructor maps the direction word and slip type to a TCekSenType, loads
 * the papers through ProcessHelper.GetCheckBills and keeps each model in its item's Tag.
 * OnFormClosed turns the ticked items back into models once the dialog closes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Enums;
using fenmeLia.Process;
using NetOpenX50;

namespace fenmeLia
{
    /// <summary>
    /// Lists the open ERP cheques (voucher type 4) or bills (5) of the transaction's direction with
    /// check boxes. selectedCheckBills holds the checked ones after OK, and is empty otherwise.
    /// </summary>
    public class CheckBillForm : Form
    {
        public List<CheckBillModel> selectedCheckBills = new List<CheckBillModel>();

        private readonly ListView checkBillList;
        private readonly Button okButton;
        private readonly Button cancelButton;

        public CheckBillForm(string type, TransactionVoucherType voucherType)
        {
            // Only "Credit" and "Alacak" count as incoming; any other text, including null, is
            // treated as outgoing.
            bool isCredit = type == "Credit" || type == "Alacak";
            TCekSenType cekSenType;
            // Bill slips use the bill types and every other slip type uses the cheque types;
            // incoming maps to the M types and outgoing to the B types, the same mapping
            // CekSenetFisiOlustur uses.
            if (voucherType == TransactionVoucherType.BillTransaction)
                cekSenType = isCredit ? TCekSenType.csMSEN : TCekSenType.csBSEN;
            else
                cekSenType = isCredit ? TCekSenType.csMCEK : TCekSenType.csBCEK;

            Text = voucherType == TransactionVoucherType.BillTransaction ? "Senet Seçimi" : "Çek Seçimi";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(520, 300);

            checkBillList = new ListView
            {
                Name = "checkBillList", Left = 10, Top = 10, Width = 500, Height = 240,
                View = View.Details, CheckBoxes = true, FullRowSelect = true
            };
            checkBillList.Columns.Add("Numara", 100);
            checkBillList.Columns.Add("Cari Kodu", 110);
            checkBillList.Columns.Add("Tutar", 100, HorizontalAlignment.Right);
            checkBillList.Columns.Add("Döviz Tutarı", 100, HorizontalAlignment.Right);
            checkBillList.Columns.Add("Döviz", 60);
            // A null result is treated as no papers, so the list is simply empty.
            foreach (var item in ProcessHelper.GetCheckBills(cekSenType, "", "") ?? new List<CheckBillModel>())
            {
                // Tag keeps the model so OnFormClosed can return it without another lookup;
                // amounts are formatted with the current culture's grouping.
                var listItem = new ListViewItem(new[]
                {
                    item.CheckBillNo, item.BorcCariKodu, item.Amount.ToString("#,##0.00"), item.DovTutar.ToString("#,##0.00"), item.DovCinsi
                }) { Tag = item };
                checkBillList.Items.Add(listItem);
            }

            okButton = new Button { Name = "okButton", Text = "Tamam", Left = 350, Top = 262, Width = 75, DialogResult = DialogResult.OK };
            cancelButton = new Button { Name = "cancelButton", Text = "Vazgeç", Left = 435, Top = 262, Width = 75, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { checkBillList, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // This runs after closing, so selectedCheckBills is filled only once ShowDialog has
            // returned; Cancel, Escape or the close box give an empty list.
            selectedCheckBills = DialogResult == DialogResult.OK
                ? checkBillList.CheckedItems.Cast<ListViewItem>().Select(x => (CheckBillModel)x.Tag).ToList()
                : new List<CheckBillModel>();
            base.OnFormClosed(e);
        }
    }
}
