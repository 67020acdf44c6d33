using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using eLogoBanking.Common.DataAccess;
using eLogoBanking.Common.Models;
using fenmeLia;
using fenmeLia.Settings;
using Newtonsoft.Json;

namespace Host
{
    /// <summary>
    /// Does the host application's part: prepares the ERP database and the plug-in settings, reads
    /// the account list and opens the account summary.
    /// Usage: Host.exe [startDate endDate] (yyyy-MM-dd); port of the cloud stand-in in EHO_PORT.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            string root = FindRoot();
            string port = Environment.GetEnvironmentVariable("EHO_PORT");
            if (string.IsNullOrEmpty(port))
                port = "5080";

            // The ERP database, made once from the demo script.
            string database = Path.Combine(Path.GetTempPath(), "fenmeLia", "erp.db");
            if (!File.Exists(database))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(database));
                try
                {
                    new DataAccessHelper(database).ExecuteNonQuery(File.ReadAllText(Path.Combine(root, "stubs", "Erp", "erp.sql")));
                }
                catch
                {
                    File.Delete(database);
                    throw;
                }
            }

            // Plug-in settings; written before the plug-in reads them.
            var settings = AppSettings.Load();
            settings.ErpDatabase = database;
            settings.CloudUrl = "http://127.0.0.1:" + port + "/";
            settings.Save();

            string accountsFile = Path.Combine(root, "stubs", "EhoCloud", "data", "accounts.json");
            var accounts = LoadAccounts(accountsFile);
            var account = accounts.FirstOrDefault(x => x.AccountId != "0" && x.BankCode != "0") ?? accounts[0];

            DateTime end = args.Length > 1 ? DateTime.ParseExact(args[1], "yyyy-MM-dd", CultureInfo.InvariantCulture) : DateTime.Today;
            DateTime start = args.Length > 0 ? DateTime.ParseExact(args[0], "yyyy-MM-dd", CultureInfo.InvariantCulture) : end.AddDays(-30);
            var request = new BankAccountTransactionRequest
            {
                AccountId = account.AccountId,
                BankId = account.BankId,
                Iban = account.Iban,
                StartDate = start.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                EndDate = end.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                IsAllTime = false
            };

            // The host's dashboard refresh: reloads the account list the form holds.
            Action refreshDashboard = () =>
            {
                var reloaded = LoadAccounts(accountsFile);
                accounts.Clear();
                accounts.AddRange(reloaded);
            };

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new AccountSummary(request, account, accounts, refreshDashboard));
        }

        private static List<AccountInformation> LoadAccounts(string file)
        {
            return JsonConvert.DeserializeObject<List<AccountInformation>>(File.ReadAllText(file));
        }

        /// <summary>The repository folder: the first folder upwards from the program that holds stubs/.</summary>
        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "stubs")))
                dir = dir.Parent;
            return dir != null ? dir.FullName : Directory.GetCurrentDirectory();
        }
    }
}
