using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace NetOpenX.Rest.Client.Model.Enums
{
    /// <summary>
    /// How a slip line's discount is given, used as ItemSlipLines.Isk_Flag: as a rate (oran) or
    /// as an amount (tutar). Written to and read from JSON by member name; a name matching no
    /// member is refused.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum JTFatKalemIskTipi
    {
        Oran,
        Tutar
    }
}
