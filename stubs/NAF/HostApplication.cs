// Stands in for the host application's plug-in framework (NAF): opening the host's own screens.
// The host's screens are not rebuilt; a plain window names the screen and the keys asked for.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace NAF.Plugin.UI
{
    public static class HostApplication
    {
        /// <summary>Opens (non-modal) the host screen of the module and form with the record keys.</summary>
        public static Form OpenForm(int module, int form, IList<string> keys)
        {
            string keyText = keys == null ? "" : string.Join(", ", keys);
            return Show("Host screen " + module + "/" + form + " [" + keyText + "]",
                new[] { "Module: " + module, "Form: " + form, "Keys: " + keyText });
        }

        /// <summary>Opens (non-modal) the host's slip screen of the given kind and number.</summary>
        public static Form OpenSlip(string slipKind, string ficheNo, bool edit)
        {
            return Show("Host slip " + slipKind + " " + ficheNo + (edit ? " (edit)" : " (view)"),
                new[] { "Slip: " + slipKind, "Fiche no: " + ficheNo, "Edit: " + (edit ? "yes" : "no") });
        }

        private static Form Show(string caption, string[] lines)
        {
            var window = new Form
            {
                Text = caption,
                Size = new Size(420, 200),
                StartPosition = FormStartPosition.CenterScreen
            };
            var list = new ListBox { Dock = DockStyle.Fill };
            list.Items.AddRange(lines);
            window.Controls.Add(list);
            window.Show();
            return window;
        }
    }
}
