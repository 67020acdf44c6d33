/*
 * Shows message boxes under the plug-in's caption, with an information icon for plain OK boxes and
 * a question icon for any other button set.
 */
using System.Windows.Forms;

namespace fenmeLia
{
    /// <summary>Message box with the plug-in's caption.</summary>
    public static class InfoMessage
    {
        public const string Caption = "Hesap Özeti";

        public static DialogResult Show(string message, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            return MessageBox.Show(message, Caption, buttons, buttons == MessageBoxButtons.OK ? MessageBoxIcon.Information : MessageBoxIcon.Question);
        }
    }
}
