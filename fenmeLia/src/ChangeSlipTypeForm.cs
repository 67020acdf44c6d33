/*
 * Builds a modal list of every slip type, each shown by its description, with the current type
 * preselected, and returns the pressed button and the chosen type. Show creates the form, runs it
 * and reads SlipType before disposing it. OK, Enter or a double click closes it with
 * DialogResult.Yes; Cancel or Escape closes it with Cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Utility;

namespace fenmeLia
{
    /// <summary>Result of <see cref="ChangeSlipTypeForm.Show(TransactionVoucherType)"/>.</summary>
    public class ChangeSlipTypeResult
    {
        public DialogResult DialogResult { get; set; }
        public TransactionVoucherType SlipType { get; set; }
    }

    /// <summary>Dialog that lets the user pick a slip type; OK answers DialogResult.Yes.</summary>
    public class ChangeSlipTypeForm : Form
    {
        private readonly ListBox slipTypeList;
        private readonly Button okButton;
        private readonly Button cancelButton;
        private readonly List<TransactionVoucherType> slipTypes;

        public ChangeSlipTypeForm(TransactionVoucherType voucherType)
        {
            // Items are added to the list in slipTypes order, so a list index is also an index
            // into slipTypes.
            slipTypes = Enum.GetValues(typeof(TransactionVoucherType)).Cast<TransactionVoucherType>().ToList();

            Text = "Fiş Türü Değiştir";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(300, 230);

            slipTypeList = new ListBox { Name = "slipTypeList", Left = 10, Top = 10, Width = 280, Height = 170 };
            foreach (var item in slipTypes)
                slipTypeList.Items.Add(EnumHelper.GetDescription(item));
            // IndexOf gives -1 for a value that is not a named member, so the first type is
            // preselected instead.
            slipTypeList.SelectedIndex = Math.Max(0, slipTypes.IndexOf(voucherType));
            // The handler reads okButton only when it runs, after the constructor has assigned it.
            slipTypeList.DoubleClick += (s, e) => okButton.PerformClick();

            okButton = new Button { Name = "okButton", Text = "Tamam", Left = 130, Top = 192, Width = 75, DialogResult = DialogResult.Yes };
            cancelButton = new Button { Name = "cancelButton", Text = "Vazgeç", Left = 215, Top = 192, Width = 75, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { slipTypeList, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>The slip type selected in the list.</summary>
        public TransactionVoucherType SlipType
        {
            // With nothing selected the first type is returned, so the property never fails on
            // index -1.
            get { return slipTypeList.SelectedIndex >= 0 ? slipTypes[slipTypeList.SelectedIndex] : slipTypes[0]; }
        }

        /// <summary>Shows the dialog with voucherType preselected.</summary>
        public static ChangeSlipTypeResult Show(TransactionVoucherType voucherType)
        {
            using (var form = new ChangeSlipTypeForm(voucherType))
            {
                var result = form.ShowDialog();
                // The type is returned even on Cancel, so only DialogResult.Yes marks a real
                // choice; it is read before the using block disposes the form.
                return new ChangeSlipTypeResult { DialogResult = result, SlipType = form.SlipType };
            }
        }
    }
}
