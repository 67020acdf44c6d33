using System.Drawing;
using System.Windows.Forms;

namespace fenmeLia.UI
{
    /// <summary>A small "please wait" window shown while the form loads or saves.</summary>
    public class LoadingScreen
    {
        private Form _form;

        public void ShowScreen()
        {
            if (_form != null && !_form.IsDisposed)
                return;

            _form = new Form
            {
                Name = "loadingScreen",
                Text = "Lütfen bekleyiniz",
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                StartPosition = FormStartPosition.CenterScreen,
                ClientSize = new Size(240, 60),
                ControlBox = false,
                ShowInTaskbar = false,
                TopMost = true
            };
            _form.Controls.Add(new Label
            {
                Text = "Lütfen bekleyiniz...",
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter
            });
            _form.Show();
            Application.DoEvents();
        }

        /// <summary>Closes the window, then shows message (when not null).</summary>
        public void HideScreen(string message = null)
        {
            if (_form != null)
            {
                _form.Close();
                _form.Dispose();
                _form = null;
            }
            if (message != null)
                InfoMessage.Show(message);
        }
    }
}
