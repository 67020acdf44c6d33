// Stands in for the host application's plug-in framework (NAF): the base form of plug-in screens.
using System.Windows.Forms;

namespace NAF.Plugin.UI
{
    /// <summary>Base form of a plug-in screen.</summary>
    public class LogoBaseForm : Form
    {
        /// <summary>Keeps the host's caption band above the plug-in's docked content free.</summary>
        public LogoBaseForm()
        {
            Padding = new Padding(5, 26, 5, 14);
        }

        /// <summary>The window caption.</summary>
        public string FormCaption
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
