/*
 * A Newtonsoft.Json data class made mostly of string properties. It has a repeated group of four
 * strings for each of three numbered SOFOR slots, three numbered DORSEPLAKA strings, two DateTime?
 * values and one bool?. As elsewhere, null properties are omitted on write and JSON nulls are
 * skipped on read. The class performs no checks, so any format or length rule for these strings
 * has to be enforced outside it.
 */
using System;
using NetOpenX.Rest.Client.Model;
using NetOpenX.Rest.Client.Model.Enums;
using Newtonsoft.Json;

namespace NetOpenX.Rest.Client.Model.NetOpenX
{
	public class EWaybillInfo
	{
	    /// <summary>
	    /// Kaydın META bilgisi.
	    /// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Meta Meta {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string PLAKA {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string TASIYICIVKN {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string TASIYICIADI {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string TASIYICIILCE {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string TASIYICIIL {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string TASIYICIULKE {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string TASIYICIPOSTAKODU {get; set;}

		/// <summary>
		/// SOFOR1 to SOFOR3 each use the same four suffixes. The slots are fixed properties, not a
		/// collection, so a fourth slot would need four new properties, and an unused slot is
		/// simply left null.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string SOFOR1ADI {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string SOFOR1SOYADI {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string SOFOR1ACIKLAMA {get; set;}

		/// <summary>
		/// Held as a string, so leading zeros and any characters are kept exactly as given; nothing
		/// here checks length or content.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string SOFOR1TCKN {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string SOFOR2ADI {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string SOFOR2SOYADI {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string SOFOR2ACIKLAMA {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string SOFOR2TCKN {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string SOFOR3ADI {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string SOFOR3SOYADI {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string SOFOR3ACIKLAMA {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string SOFOR3TCKN {get; set;}

		/// <summary>
		/// DateTime? keeps an unset date out of the payload; a non-nullable DateTime would send
		/// DateTime.MinValue instead.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? SEVKTAR {get; set;}

		/// <summary>
		/// The three numbered strings are filled independently; this class allows DORSEPLAKA2 to be
		/// set while DORSEPLAKA1 stays null.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string DORSEPLAKA1 {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string DORSEPLAKA2 {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string DORSEPLAKA3 {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string MATBUNO {get; set;}

		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? MATBUTARIH {get; set;}

		/// <summary>
		/// Nothing here links this bool? to MATBUNO or MATBUTARIH; each of the three is sent or
		/// omitted according to its own null state.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public bool? MATBUKULLANILSIN {get; set;}
	}
}
