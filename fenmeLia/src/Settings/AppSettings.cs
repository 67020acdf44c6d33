using System.IO;
using Newtonsoft.Json;

namespace fenmeLia.Settings
{
    /// <summary>The plug-in settings, kept in fenmeLia.settings.json beside the plug-in assembly.</summary>
    public class AppSettings
    {
        public const string FileName = "fenmeLia.settings.json";

        /// <summary>Log lines are written when their LogStatus is at most this level.</summary>
        public int LogLevel { get; set; } = 1;
        /// <summary>The ERP database file (SQLite).</summary>
        public string ErpDatabase { get; set; } = Path.Combine(Path.GetTempPath(), "fenmeLia", "erp.db");
        /// <summary>Base URL of the cloud banking service.</summary>
        public string CloudUrl { get; set; } = "http://127.0.0.1:5080/";

        public static string FilePath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(AppSettings).Assembly.Location), FileName); }
        }

        /// <summary>Reads the settings file; defaults when it is missing.</summary>
        public static AppSettings Load()
        {
            if (!File.Exists(FilePath))
                return new AppSettings();
            return JsonConvert.DeserializeObject<AppSettings>(File.ReadAllText(FilePath)) ?? new AppSettings();
        }

        public void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }
}
