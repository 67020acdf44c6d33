using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace NetOpenX.Rest.Client.Model.Enums
{
    /// <summary>
    /// The kind of document, used as DemandOffer.BelgeTipi: a demand (talep) or an offer (teklif).
    /// Written to and read from JSON by member name; a name matching no member is refused.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum JTFaturaTip
    {
        Talep,
        Teklif
    }
}
