using Newtonsoft.Json;

namespace NetOpenX.Rest.Client.Model.NetOpenX
{
    /// <summary>
    /// One entry of ItemSlipLines.Asorti (the line's assortment). Like its neighbours it carries
    /// only the record's Meta, left out of the JSON when null.
    /// </summary>
    public class ItemSlipLinesAssortment
    {
        /// <summary>
        /// Kaydın META bilgisi.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Meta Meta { get; set; }
    }
}
