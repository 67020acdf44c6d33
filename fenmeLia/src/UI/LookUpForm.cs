using System.Data;
using System.Windows.Forms;

namespace fenmeLia.UI
{
    /// <summary>
    /// Lookup dialog over rows of an ERP table. OK or a double-click returns the first column of
    /// the chosen row; cancel returns "".
    /// </summary>
    public class LookUpForm : Form
    {
        private readonly DataGridView grid;
        private readonly Button okButton;
        private readonly Button cancelButton;

        public LookUpForm(string caption, DataTable rows)
        {
            Text = caption;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(560, 360);

            grid = new DataGridView
            {
                Name = "grid", Left = 10, Top = 10, Width = 540, Height = 300,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                RowHeadersVisible = false,
                DataSource = rows
            };
            grid.CellDoubleClick += (s, e) =>
            {
                if (e.RowIndex >= 0)
                    okButton.PerformClick();
            };

            okButton = new Button { Name = "okButton", Text = "Tamam", Left = 390, Top = 322, Width = 75, DialogResult = DialogResult.OK,
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            cancelButton = new Button { Name = "cancelButton", Text = "Vazgeç", Left = 475, Top = 322, Width = 75, DialogResult = DialogResult.Cancel,
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Controls.AddRange(new Control[] { grid, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>The first column of the current row, "" when none.</summary>
        public string SelectedCode
        {
            get
            {
                var row = grid.CurrentRow;
                if (row == null || row.Index < 0 || grid.Columns.Count == 0)
                    return "";
                return row.Cells[0].Value?.ToString() ?? "";
            }
        }

        public static string Show(string caption, DataTable rows)
        {
            using (var form = new LookUpForm(caption, rows))
            {
                return form.ShowDialog() == DialogResult.OK ? form.SelectedCode : "";
            }
        }
    }
}
