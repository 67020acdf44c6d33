/*
 * Carries a second set of fields for a record keyed by CARI_KOD, as a flat Newtonsoft.Json data
 * object whose properties are all nullable and each bound to a JSON key. Every attribute sets
 * NullValueHandling.Ignore, so null properties are left out of serialized JSON and JSON nulls
 * leave properties unset. An instance can therefore send only the fields that were filled. Several
 * keys and types, including CARI_KOD, the record and edit stamp fields, and the S_/F_/C_/B_/I_/L_
 * group, match those in ARPsPrimInfo, so shared values move between the two types without
 * conversion.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NetOpenX.Rest.Client.Model.NetOpenX
{
    /// <summary>
    /// There is no constructor or validation; a new instance has every property null until the
    /// caller or the serializer sets it.
    /// </summary>
    public class ARPsSuppInfo
    {
		/// <summary>
		/// Meta and Name have no PropertyName, so their keys follow the C# names and any naming
		/// strategy on the serializer, while the explicitly keyed properties below keep their keys
		/// as written.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Meta Meta { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string  Name { get; set; }

        /// <summary>
        /// CARI_KOD has the same key and type as in ARPsPrimInfo, so a value read into one class
        /// can be set on the other directly.
        /// </summary>
        [JsonProperty(PropertyName = "CARI_KOD", NullValueHandling = NullValueHandling.Ignore)]
        public string  CARI_KOD { get; set; }

        [JsonProperty(PropertyName = "KayitTarihi", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime?  KayitTarihi { get; set; }

        [JsonProperty(PropertyName = "KayitYapanKul", NullValueHandling = NullValueHandling.Ignore)]
        public string  KayitYapanKul { get; set; }

        [JsonProperty(PropertyName = "DuzeltmeTarihi", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime?  DuzeltmeTarihi { get; set; }

        [JsonProperty(PropertyName = "DuzeltmeYapanKul", NullValueHandling = NullValueHandling.Ignore)]
        public string  DuzeltmeYapanKul { get; set; }

        /// <summary>
        /// In the Kull series the suffix decides the type: Kull1N to Kull8N are double? and Kull1S
        /// to Kull8S are string, so numeric JSON belongs in the N fields and text in the S fields.
        /// </summary>
        [JsonProperty(PropertyName = "Kull1N", NullValueHandling = NullValueHandling.Ignore)]
        public double?  Kull1N { get; set; }

        [JsonProperty(PropertyName = "Kull2N", NullValueHandling = NullValueHandling.Ignore)]
        public double?  Kull2N { get; set; }

        [JsonProperty(PropertyName = "Kull3N", NullValueHandling = NullValueHandling.Ignore)]
        public double?  Kull3N { get; set; }

        [JsonProperty(PropertyName = "Kull4N", NullValueHandling = NullValueHandling.Ignore)]
        public double?  Kull4N { get; set; }

        [JsonProperty(PropertyName = "Kull5N", NullValueHandling = NullValueHandling.Ignore)]
        public double?  Kull5N { get; set; }

        [JsonProperty(PropertyName = "Kull6N", NullValueHandling = NullValueHandling.Ignore)]
        public double?  Kull6N { get; set; }

        [JsonProperty(PropertyName = "Kull7N", NullValueHandling = NullValueHandling.Ignore)]
        public double?  Kull7N { get; set; }

        [JsonProperty(PropertyName = "Kull8N", NullValueHandling = NullValueHandling.Ignore)]
        public double?  Kull8N { get; set; }

        [JsonProperty(PropertyName = "Kull1S", NullValueHandling = NullValueHandling.Ignore)]
        public string  Kull1S { get; set; }

        [JsonProperty(PropertyName = "Kull2S", NullValueHandling = NullValueHandling.Ignore)]
        public string  Kull2S { get; set; }

        [JsonProperty(PropertyName = "Kull3S", NullValueHandling = NullValueHandling.Ignore)]
        public string  Kull3S { get; set; }

        [JsonProperty(PropertyName = "Kull4S", NullValueHandling = NullValueHandling.Ignore)]
        public string  Kull4S { get; set; }

        [JsonProperty(PropertyName = "Kull5S", NullValueHandling = NullValueHandling.Ignore)]
        public string  Kull5S { get; set; }

        [JsonProperty(PropertyName = "Kull6S", NullValueHandling = NullValueHandling.Ignore)]
        public string  Kull6S { get; set; }

        [JsonProperty(PropertyName = "Kull7S", NullValueHandling = NullValueHandling.Ignore)]
        public string  Kull7S { get; set; }

        [JsonProperty(PropertyName = "Kull8S", NullValueHandling = NullValueHandling.Ignore)]
        public string  Kull8S { get; set; }

        /// <summary>
        /// SALES_VOLUME and PRIM are double?, so they carry fractions as binary floating point and
        /// stay null when the key is missing.
        /// </summary>
        [JsonProperty(PropertyName = "SALES_VOLUME", NullValueHandling = NullValueHandling.Ignore)]
        public double?  SALES_VOLUME { get; set; }

        [JsonProperty(PropertyName = "PRIM", NullValueHandling = NullValueHandling.Ignore)]
        public double?  PRIM { get; set; }

        /// <summary>
        /// CIRO_TARIHI is a string, unlike the DateTime? stamps above, so it gets no date parsing;
        /// its text is kept exactly as sent, in any format.
        /// </summary>
        [JsonProperty(PropertyName = "CIRO_TARIHI", NullValueHandling = NullValueHandling.Ignore)]
        public string  CIRO_TARIHI { get; set; }

        [JsonProperty(PropertyName = "ESKI_YENI", NullValueHandling = NullValueHandling.Ignore)]
        public string  ESKI_YENI { get; set; }

        [JsonProperty(PropertyName = "S_Yedek1", NullValueHandling = NullValueHandling.Ignore)]
        public string  S_Yedek1 { get; set; }

        [JsonProperty(PropertyName = "S_Yedek2", NullValueHandling = NullValueHandling.Ignore)]
        public string  S_Yedek2 { get; set; }

        [JsonProperty(PropertyName = "F_Yedek1", NullValueHandling = NullValueHandling.Ignore)]
        public double?  F_Yedek1 { get; set; }

        [JsonProperty(PropertyName = "F_Yedek2", NullValueHandling = NullValueHandling.Ignore)]
        public double?  F_Yedek2 { get; set; }

        [JsonProperty(PropertyName = "C_Yedek1", NullValueHandling = NullValueHandling.Ignore)]
        public string  C_Yedek1 { get; set; }

        [JsonProperty(PropertyName = "C_Yedek2", NullValueHandling = NullValueHandling.Ignore)]
        public string  C_Yedek2 { get; set; }

        [JsonProperty(PropertyName = "B_Yedek1", NullValueHandling = NullValueHandling.Ignore)]
        public int?  B_Yedek1 { get; set; }

        [JsonProperty(PropertyName = "I_Yedek1", NullValueHandling = NullValueHandling.Ignore)]
        public int?  I_Yedek1 { get; set; }

        [JsonProperty(PropertyName = "L_Yedek1", NullValueHandling = NullValueHandling.Ignore)]
        public int?  L_Yedek1 { get; set; }

        [JsonProperty(PropertyName = "ODEKOD", NullValueHandling = NullValueHandling.Ignore)]
        public string  ODEKOD { get; set; }

        /// <summary>
        /// TcKimlikNo is a string, so digit sequences keep any leading zeros that a numeric type
        /// would drop.
        /// </summary>
        [JsonProperty(PropertyName = "TcKimlikNo", NullValueHandling = NullValueHandling.Ignore)]
        public string  TcKimlikNo { get; set; }

        [JsonProperty(PropertyName = "CARIALIAS", NullValueHandling = NullValueHandling.Ignore)]
        public string  CARIALIAS { get; set; }

        [JsonProperty(PropertyName = "CariEIrsAlias", NullValueHandling = NullValueHandling.Ignore)]
        public string  CariEIrsAlias { get; set; }

        /// <summary>
        /// DOVIZ_CEVRIM is int?, so a missing key stays null and is not mistaken for 0.
        /// </summary>
        [JsonProperty(PropertyName = "DOVIZ_CEVRIM", NullValueHandling = NullValueHandling.Ignore)]
        public int?  DOVIZ_CEVRIM { get; set; }

        [JsonProperty(PropertyName = "EIrsSablonKod", NullValueHandling = NullValueHandling.Ignore)]
        public string  EIrsSablonKod { get; set; }

        /// <summary>
        /// Muhasebat and CariRisk are strings, so the client keeps whatever values the server uses
        /// without interpreting them.
        /// </summary>
        [JsonProperty(PropertyName = "Muhasebat", NullValueHandling = NullValueHandling.Ignore)]
        public string  Muhasebat { get; set; }

        [JsonProperty(PropertyName = "CariRisk", NullValueHandling = NullValueHandling.Ignore)]
        public string  CariRisk { get; set; }

        /// <summary>
        /// The closing DznAdi keys are plain strings with no format checks, and like every other
        /// property they are omitted from output when null.
        /// </summary>
        [JsonProperty(PropertyName = "EFat_DznAdi", NullValueHandling = NullValueHandling.Ignore)]
        public string  EFat_DznAdi { get; set; }

        [JsonProperty(PropertyName = "EArs_DznAdi", NullValueHandling = NullValueHandling.Ignore)]
        public string  EArs_DznAdi { get; set; }

        [JsonProperty(PropertyName = "EIrs_DznAdi", NullValueHandling = NullValueHandling.Ignore)]
        public string  EIrs_DznAdi { get; set; }

        [JsonProperty(PropertyName = "EMust_DznAdi", NullValueHandling = NullValueHandling.Ignore)]
        public string  EMust_DznAdi { get; set; }

        [JsonProperty(PropertyName = "EArs_Int_DznAdi", NullValueHandling = NullValueHandling.Ignore)]
        public string  EArs_Int_DznAdi { get; set; }

    }
}
