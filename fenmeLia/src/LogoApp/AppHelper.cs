using System.Collections.Generic;
using NAF.Plugin.UI;

namespace fenmeLia.LogoApp
{
    /// <summary>Opens screens of the host ERP application.</summary>
    public class AppHelper
    {
        private static readonly AppHelper _instance = new AppHelper();

        public static AppHelper Instance()
        {
            return _instance;
        }

        /// <summary>Opens the host's form (module, form) for the given record keys.</summary>
        public void OpenNetsisForm(int module, int form, List<string> keys)
        {
            HostApplication.OpenForm(module, form, keys);
        }
    }
}
