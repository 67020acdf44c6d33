/*
 * Holds one record as a plain property bag that Newtonsoft.Json writes to and reads from JSON,
 * with no behavior of its own, so all of its rules sit in the attributes. Every property carries
 * NullValueHandling.Ignore. An unset property is left out of the JSON on write, and a JSON null is
 * skipped on read, so the property stays null. Value types are nullable for the same reason: null
 * means the key is not sent, while zero or false is still written once set.
 */
using NetOpenX.Rest.Client.Model;
using NetOpenX.Rest.Client.Model.Enums;
using Newtonsoft.Json;

namespace NetOpenX.Rest.Client.Model.NetOpenX
{
	/// <summary>
	/// No code links one property to another; for example Mamul_Kodu and Ham_Kodu are independent
	/// strings, and any relation between them is up to whoever fills or reads the object.
	/// </summary>
	public class BOMItem
	{
	    /// <summary>
	    /// Kaydın META bilgisi.
	    /// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Meta Meta {get; set;}

		/// <summary>
		/// The attribute gives no PropertyName, so the JSON key comes from the C# property name;
		/// renaming Mamul_Kodu renames the key too and breaks payloads that still use the old one.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Mamul_Kodu {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Ham_Kodu {get; set;}

		/// <summary>
		/// Only null is dropped, so a Miktar of 0 is still written; leaving it null is the only way
		/// to omit it from the output.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? Miktar {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? FireMik {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string OpNo {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? SabitFireMik {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Stok_Maliyet {get; set;}

		/// <summary>
		/// Being bool?, this has three states: null leaves the key out, while true and false are
		/// both written.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool? MiktarSabitle {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool? H_OTOMATIK_URETIM {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool? H_MamulMu {get; set;}

		/// <summary>
		/// The H_ and M_ prefixed properties are ordinary settable members like the rest; nothing
		/// here fills them from other properties.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? H_ALIS_FIAT1 {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string H_Stok_Adi {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string H_Olcu_Br1 {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool? H_Kilit {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string M_Stok_Adi {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? M_Formul_Toplami {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string M_Olcu_Br1 {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool? OncelikDegissin {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? Planlama_Orani {get; set;}

		/// <summary>
		/// A JSON number outside the int range cannot be stored in int?, so deserialization fails
		/// with an error instead of truncating.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public int? Oncelik {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool? FiktifMi {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string SarfMamul_Kodu {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? FiktifMam_Maliyet {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string OpKodu {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Opr_Bil {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string HamYapKod {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Aciklama {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string IstasyonKodu {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? HazirlikSuresi {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? UretimSuresi {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? TransferSuresi {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? GecisMiktari {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? IscilikMaliyeti {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? DigerMaliyetler {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool? UEDahilEdilsin {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool? SonOperasyon {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? SimTezMiktari {get; set;}

		/// <summary>
		/// AmbarCikisFisi, DATransferFisi and UretimSonuKaydi share the JTAlternatifPolitikalar
		/// type, so a member added to that enum becomes valid for all three at once; Mrp uses the
		/// separate JTAltPolitikaMrp type.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public JTAlternatifPolitikalar? AmbarCikisFisi {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public JTAlternatifPolitikalar? DATransferFisi {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public JTAlternatifPolitikalar? UretimSonuKaydi {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public JTAltPolitikaMrp? Mrp {get; set;}

		/// <summary>
		/// Nullable like the other numbers, so a record with no IncKeyNo is told apart from one
		/// whose IncKeyNo is 0.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public int? IncKeyNo {get; set;}
	}
}
