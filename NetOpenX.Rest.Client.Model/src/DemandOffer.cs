/*
 * Groups several switches, codes and dates in one Newtonsoft.Json data class. Every property is
 * nullable and omitted when null, so a switch left null is not sent at all and stays distinct from
 * one set to false.
 */
using System;
using NetOpenX.Rest.Client.Model;
using NetOpenX.Rest.Client.Model.Enums;
using Newtonsoft.Json;

namespace NetOpenX.Rest.Client.Model.NetOpenX
{
	public class DemandOffer
	{
	    /// <summary>
	    /// Kaydın META bilgisi.
	    /// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Meta Meta {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Name {get; set;}

		/// <summary>
		/// With bool?, null leaves the key out of the JSON, while true and false are both written.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool? BelgelerKapatilsin {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string BelgeNo {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? BelgeTarihi {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? TeslimTarihi {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string ProjeKodu {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string OdemeKodu {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool? KurlarGuncellensin {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string CariKod {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool? ProjeKirilimiYapilsin {get; set;}

		/// <summary>
		/// The attribute sets no enum converter, so how the JTFaturaTip value looks in JSON depends
		/// on that enum's own definition and on the serializer settings.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public JTFaturaTip? BelgeTipi {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool? TalebeAitTeklifleriKapat {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool? KalemTeklifKapat {get; set;}
	}
}
