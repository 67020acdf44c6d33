using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace NetOpenX.Rest.Client.Model.Enums
{
    /// <summary>
    /// Whether the alternative is used for a BOMItem's AmbarCikisFisi, DATransferFisi and
    /// UretimSonuKaydi. Written to and read from JSON by member name; a name matching no member
    /// is refused.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum JTAlternatifPolitikalar
    {
        Kullanma,
        Kullan
    }
}
