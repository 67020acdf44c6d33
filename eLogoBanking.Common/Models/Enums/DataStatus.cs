using System.ComponentModel;

namespace eLogoBanking.Common.Models.Enums
{
    /// <summary>
    /// State of a statement row. Compared as Description texts; stored as numbers in the
    /// voucher-type table.
    /// </summary>
    public enum DataStatus
    {
        [Description("Kaydedilebilir")]
        Ready = 1,

        [Description("Eksik Bilgi")]
        Missing = 2,

        [Description("Hatalı")]
        Invalid = 3,

        [Description("Mükerrer")]
        Duplicate = 4,

        [Description("Aktarıldı")]
        Saved = 5,

        [Description("Aktarılmayacak")]
        NonTransferable = 6
    }
}
