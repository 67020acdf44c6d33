using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using EhoCloud;
using eLogoBanking.Common.DataAccess;
using eLogoBanking.Common.ExternalTables;
using eLogoBanking.Common.Services;
using fenmeLia.Process;
using fenmeLia.Settings;

/// <summary>
/// Once per test process: a temporary ERP database made from stubs/Erp/erp.sql, the cloud
/// stand-in on a free 127.0.0.1 port, and fenmeLia.settings.json pointing at both (written
/// before ProcessHelper is first touched).
/// </summary>
static class TestEnvironment
{
    /// <summary>The repository root (the folder holding stubs/).</summary>
    public static readonly string Root;
    public static readonly string DatabaseFile;
    public static readonly string CloudUrl;
    static readonly HttpListener cloud;

    static TestEnvironment()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "stubs")))
            dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar)) ?? throw new DirectoryNotFoundException("stubs/");
        Root = dir;
        foreach (string old in Directory.GetFiles(Path.GetTempPath(), "fenmeLia-test-*.db"))
        {
            if (File.GetLastWriteTimeUtc(old) < DateTime.UtcNow.AddHours(-2))
                File.Delete(old); // left by earlier runs whose exit handler did not run
        }
        DatabaseFile = Path.Combine(Path.GetTempPath(), "fenmeLia-test-" + Guid.NewGuid().ToString("N") + ".db");
        RunErpScript();

        int port = FreePort();
        cloud = EhoCloudServer.Start(port, Path.Combine(Root, "stubs", "EhoCloud", "data"));
        CloudUrl = "http://127.0.0.1:" + port + "/";
        FintechEhoCloudService.BaseUrl = CloudUrl;

        new AppSettings { LogLevel = 3, ErpDatabase = DatabaseFile, CloudUrl = CloudUrl }.Save();
        AppDomain.CurrentDomain.ProcessExit += (s, e) =>
        {
            cloud.Stop();
            File.Delete(DatabaseFile);
        };
    }

    /// <summary>Puts the demo data back: re-runs erp.sql on the same file and empties the plug-in's tables.</summary>
    public static void ResetDatabase()
    {
        var db = RunErpScript();
        new EhoSettingsTable(db);
        new VoucherTypeTable(db);
        db.ExecuteNonQuery("DELETE FROM EHO_SETTINGS; DELETE FROM EHO_VOUCHER_TYPE;");
        ProcessHelper.SetBnkHesSabits();
        ProcessHelper.SetCariSabits();
        ProcessHelper.SetCheckBills();
    }

    static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>Runs the action while the cloud answers every request 401, as it does once the user's session has ended.</summary>
    public static void WithSessionEnded(Action action)
    {
        string url = "http://127.0.0.1:" + FreePort() + "/";
        var refusing = new HttpListener();
        refusing.Prefixes.Add(url);
        refusing.Start();
        Task.Run(() =>
        {
            while (refusing.IsListening)
            {
                try
                {
                    var context = refusing.GetContext();
                    context.Response.StatusCode = 401;
                    context.Response.Close();
                }
                catch (Exception) { } // the listener was stopped
            }
        });
        FintechEhoCloudService.BaseUrl = url;
        try
        {
            action();
        }
        finally
        {
            refusing.Stop();
            FintechEhoCloudService.BaseUrl = CloudUrl;
        }
    }

    static DataAccessHelper RunErpScript()
    {
        var db = new DataAccessHelper(DatabaseFile);
        db.ExecuteNonQuery(File.ReadAllText(Path.Combine(Root, "stubs", "Erp", "erp.sql")));
        return db;
    }
}
