using System.ComponentModel;

namespace eLogoBanking.Common.Models.Enums
{
    /// <summary>
    /// State of a statement row. Compared as Description texts; stored as numbers in the
    /// voucher-type table. The first member of a value carries the Description.
    /// </summary>
    public enum DataStatus
    {
        [Description("Kaydedilebilir")]
        Ready = 1,
        Complete = 1,
        RegistrationReady = 1,
        Kaydedilebilir = 1,

        [Description("Eksik Bilgi")]
        Missing = 2,
        Incomplete = 2,

        [Description("Hatalı")]
        Invalid = 3,

        [Description("Mükerrer")]
        Duplicate = 4,

        [Description("Aktarıldı")]
        Done = 5,
        Saved = 5,
        Aktarildi = 5,

        [Description("Aktarılmayacak")]
        Delete = 6,
        NonTransferable = 6,
        Waiting = 6,
        Registered = 6,
        Aktarilamaz = 6
    }
}
