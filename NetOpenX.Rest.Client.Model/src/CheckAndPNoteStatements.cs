/*
 * A Newtonsoft.Json data class made only of auto-properties. Each property is left out of the
 * output when null and skipped on read when the JSON holds null, so a partly filled object sends
 * only the keys that were set. Dates are DateTime? so that an absent date stays null rather than
 * defaulting to DateTime.MinValue.
 */
using System;
using NetOpenX.Rest.Client.Model;
using NetOpenX.Rest.Client.Model.Enums;
using Newtonsoft.Json;

namespace NetOpenX.Rest.Client.Model.NetOpenX
{
	public class CheckAndPNoteStatements
	{
	    /// <summary>
	    /// Kaydın META bilgisi.
	    /// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Meta Meta {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Name {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string SC_NO {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Seri {get; set;}

		/// <summary>
		/// The attribute sets no date format or time-zone handling, so how this value is written
		/// and parsed follows the serializer settings in use.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? Dekont_Tarihi {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string TTHesap_Kodu {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? DovizKuru {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? TahsilMasraf {get; set;}

		/// <summary>
		/// Amounts and rates here are double?, so a decimal value such as 0.1 is held as the
		/// nearest binary fraction, and sums of several such values can differ from the exact
		/// decimal result in the last digits.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? Tutar {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string GiderHesapKodu {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? BankaBorcBedel {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string VirmanHesapKodu {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string AlacakCari {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string BorcCari {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Plasiyer_Kodu {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Aciklama {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Fisno {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string CariRaporKodu {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? Islem_Tarihi {get; set;}

		/// <summary>
		/// C_M is a plain string with no length or value check in this class; whatever text is set
		/// is sent as is.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string C_M {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Banka_Kodu {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public double? KURFARKI {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string ReferansKodu {get; set;}

		/// <summary>
		/// DovizTipi is short?, so a JSON number outside -32768 to 32767 cannot be stored and makes
		/// deserialization fail with an error.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public short? DovizTipi {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string Proje_Kodu {get; set;}
	}
}
