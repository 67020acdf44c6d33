namespace eLogoBanking.Common.Models.Enums
{
    /// <summary>Status stored after a save attempt; same column and numbers as DataStatus.</summary>
    public enum TransactionStatus
    {
        Sent = 5,
        NotSent = 6
    }

    /// <summary>Severity of a log line; lower is more severe.</summary>
    public enum LogStatus
    {
        Error = 1,
        Success = 2,
        Information = 3
    }

    /// <summary>Banks of the cloud service; AccountBankCode holds the member name.</summary>
    public enum EhoBanks
    {
        Akbank = 46,
        Emlak = 211,
        Garanti = 62,
        IsBank = 64,
        YapiKredi = 67,
        Ziraat = 10,
        KuveytTurk = 205
    }
}
