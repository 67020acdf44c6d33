/*
 * A Newtonsoft.Json data class in which four double? quantities are each paired with a string
 * property of the same stem ending in OlcuBr, alongside a sequence number and a text field. Every
 * property is dropped from output when null and skipped on read when the JSON holds null.
 */
using NetOpenX.Rest.Client.Model;
using NetOpenX.Rest.Client.Model.Enums;
using Newtonsoft.Json;

namespace NetOpenX.Rest.Client.Model.NetOpenX
{
	public class EDocumentResponseItem
	{
	    /// <summary>
	    /// Kaydın META bilgisi.
	    /// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Meta Meta {get; set;}

		/// <summary>
		/// Nullable, so an item with no number is told apart from one numbered 0; a value beyond
		/// the int range fails deserialization.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public int? YanitKalemSiraNo {get; set;}

		/// <summary>
		/// Each quantity and its OlcuBr string are separate properties with no code tying them, so
		/// setting one neither sets nor checks the other.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? YanitTeslimMiktar {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? YanitRetMiktar {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? YanitEksikMiktar {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? YanitFazlaMiktar {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string YanitKalemAciklama {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string YanitTeslimOlcuBr {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string YanitRetOlcuBr {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string YanitEksikOlcuBr {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string YanitFazlaOlcuBr {get; set;}
	}
}
