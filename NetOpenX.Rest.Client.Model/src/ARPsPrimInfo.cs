/*
 * Holds one record of string, integer, floating-point and date fields as a flat Newtonsoft.Json
 * data object, with each property bound to a JSON key by a JsonProperty attribute. Every property
 * is nullable, and every attribute sets NullValueHandling.Ignore. When an instance is serialized,
 * any property left null is dropped from the output. When JSON is read, a null value leaves the
 * property unset. A partial record can therefore be sent by filling only the wanted properties,
 * and all reads and writes go through the serializer, since the class has no methods.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NetOpenX.Rest.Client.Model.NetOpenX
{
    /// <summary>
    /// There is no constructor and no validation, so a new instance starts with every property null
    /// and nothing checks that the values agree with one another; callers or the serializer fill
    /// it.
    /// </summary>
    public class ARPsPrimInfo
    {
		/// <summary>
		/// Meta and Name carry no PropertyName, so their keys come from the C# names, and unlike
		/// the keyed properties below they would be renamed by a naming strategy such as camel case
		/// set on the serializer's contract resolver; Meta is written as a nested object in the
		/// shape its own type defines.
		/// </summary>
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Meta Meta { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string  Name { get; set; }

        /// <summary>
        /// Explicitly given PropertyName values are not rewritten by a naming strategy with default
        /// settings, so keys like Sube_Kodu keep their mixed casing on the wire; being int?, a
        /// missing key stays null rather than becoming 0, which keeps an absent value distinct from
        /// an explicit zero.
        /// </summary>
        [JsonProperty(PropertyName = "Sube_Kodu", NullValueHandling = NullValueHandling.Ignore)]
        public int?  Sube_Kodu { get; set; }

        [JsonProperty(PropertyName = "ISLETME_KODU", NullValueHandling = NullValueHandling.Ignore)]
        public int?  ISLETME_KODU { get; set; }

        [JsonProperty(PropertyName = "CARI_KOD", NullValueHandling = NullValueHandling.Ignore)]
        public string  CARI_KOD { get; set; }

        [JsonProperty(PropertyName = "CARI_TEL", NullValueHandling = NullValueHandling.Ignore)]
        public string  CARI_TEL { get; set; }

        [JsonProperty(PropertyName = "CARI_IL", NullValueHandling = NullValueHandling.Ignore)]
        public string  CARI_IL { get; set; }

        [JsonProperty(PropertyName = "ULKE_KODU", NullValueHandling = NullValueHandling.Ignore)]
        public string  ULKE_KODU { get; set; }

        [JsonProperty(PropertyName = "CARI_ISIM", NullValueHandling = NullValueHandling.Ignore)]
        public string  CARI_ISIM { get; set; }

        [JsonProperty(PropertyName = "CARI_TIP", NullValueHandling = NullValueHandling.Ignore)]
        public string  CARI_TIP { get; set; }

        [JsonProperty(PropertyName = "Grup_Kodu", NullValueHandling = NullValueHandling.Ignore)]
        public string  Grup_Kodu { get; set; }

        /// <summary>
        /// The report code keys differ in casing (RAPOR_KODU1 here, Rapor_Kodu2 next); on write the
        /// exact string is emitted, while on read Newtonsoft falls back to a case-insensitive match
        /// when no exact key is found, so incoming JSON with other casing still binds.
        /// </summary>
        [JsonProperty(PropertyName = "RAPOR_KODU1", NullValueHandling = NullValueHandling.Ignore)]
        public string  RAPOR_KODU1 { get; set; }

        [JsonProperty(PropertyName = "Rapor_Kodu2", NullValueHandling = NullValueHandling.Ignore)]
        public string  Rapor_Kodu2 { get; set; }

        [JsonProperty(PropertyName = "RAPOR_KODU3", NullValueHandling = NullValueHandling.Ignore)]
        public string  RAPOR_KODU3 { get; set; }

        [JsonProperty(PropertyName = "RAPOR_KODU4", NullValueHandling = NullValueHandling.Ignore)]
        public string  RAPOR_KODU4 { get; set; }

        [JsonProperty(PropertyName = "RAPOR_KODU5", NullValueHandling = NullValueHandling.Ignore)]
        public string  RAPOR_KODU5 { get; set; }

        [JsonProperty(PropertyName = "CARI_ADRES", NullValueHandling = NullValueHandling.Ignore)]
        public string  CARI_ADRES { get; set; }

        [JsonProperty(PropertyName = "CARI_ILCE", NullValueHandling = NullValueHandling.Ignore)]
        public string  CARI_ILCE { get; set; }

        [JsonProperty(PropertyName = "VERGI_DAIRESI", NullValueHandling = NullValueHandling.Ignore)]
        public string  VERGI_DAIRESI { get; set; }

        [JsonProperty(PropertyName = "VERGI_NUMARASI", NullValueHandling = NullValueHandling.Ignore)]
        public string  VERGI_NUMARASI { get; set; }

        [JsonProperty(PropertyName = "FAX", NullValueHandling = NullValueHandling.Ignore)]
        public string  FAX { get; set; }

        [JsonProperty(PropertyName = "POSTAKODU", NullValueHandling = NullValueHandling.Ignore)]
        public string  POSTAKODU { get; set; }

        /// <summary>
        /// DETAY_KODU is int?, so a JSON number is read straight into it and an absent key leaves
        /// it null.
        /// </summary>
        [JsonProperty(PropertyName = "DETAY_KODU", NullValueHandling = NullValueHandling.Ignore)]
        public int?  DETAY_KODU { get; set; }

        /// <summary>
        /// The fields from NAKLIYE_KATSAYISI through CM_ALACT are double?, so they travel as JSON
        /// numbers held in binary floating point; a value such as 0.1 is kept as the nearest double
        /// rather than exactly, which matters if sums are compared for exact equality.
        /// </summary>
        [JsonProperty(PropertyName = "NAKLIYE_KATSAYISI", NullValueHandling = NullValueHandling.Ignore)]
        public double?  NAKLIYE_KATSAYISI { get; set; }

        [JsonProperty(PropertyName = "RISK_SINIRI", NullValueHandling = NullValueHandling.Ignore)]
        public double?  RISK_SINIRI { get; set; }

        [JsonProperty(PropertyName = "TEMINATI", NullValueHandling = NullValueHandling.Ignore)]
        public double?  TEMINATI { get; set; }

        [JsonProperty(PropertyName = "CARISK", NullValueHandling = NullValueHandling.Ignore)]
        public double?  CARISK { get; set; }

        [JsonProperty(PropertyName = "CCRISK", NullValueHandling = NullValueHandling.Ignore)]
        public double?  CCRISK { get; set; }

        [JsonProperty(PropertyName = "SARISK", NullValueHandling = NullValueHandling.Ignore)]
        public double?  SARISK { get; set; }

        [JsonProperty(PropertyName = "SCRISK", NullValueHandling = NullValueHandling.Ignore)]
        public double?  SCRISK { get; set; }

        [JsonProperty(PropertyName = "CM_BORCT", NullValueHandling = NullValueHandling.Ignore)]
        public double?  CM_BORCT { get; set; }

        [JsonProperty(PropertyName = "CM_ALACT", NullValueHandling = NullValueHandling.Ignore)]
        public double?  CM_ALACT { get; set; }

        /// <summary>
        /// CM_RAP_TARIH is DateTime?, so with the serializer's default date handling a date string
        /// is parsed into a DateTime on read and written back in the configured date format; an
        /// absent or null key leaves it null rather than DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "CM_RAP_TARIH", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime?  CM_RAP_TARIH { get; set; }

        [JsonProperty(PropertyName = "KOSULKODU", NullValueHandling = NullValueHandling.Ignore)]
        public string  KOSULKODU { get; set; }

        [JsonProperty(PropertyName = "ISKONTO_ORANI", NullValueHandling = NullValueHandling.Ignore)]
        public double?  ISKONTO_ORANI { get; set; }

        /// <summary>
        /// VADE_GUNU and LISTE_FIATI are int?, so they accept whole JSON numbers and stay null when
        /// absent.
        /// </summary>
        [JsonProperty(PropertyName = "VADE_GUNU", NullValueHandling = NullValueHandling.Ignore)]
        public int?  VADE_GUNU { get; set; }

        [JsonProperty(PropertyName = "LISTE_FIATI", NullValueHandling = NullValueHandling.Ignore)]
        public int?  LISTE_FIATI { get; set; }

        [JsonProperty(PropertyName = "ACIK1", NullValueHandling = NullValueHandling.Ignore)]
        public string  ACIK1 { get; set; }

        [JsonProperty(PropertyName = "ACIK2", NullValueHandling = NullValueHandling.Ignore)]
        public string  ACIK2 { get; set; }

        [JsonProperty(PropertyName = "ACIK3", NullValueHandling = NullValueHandling.Ignore)]
        public string  ACIK3 { get; set; }

        [JsonProperty(PropertyName = "M_KOD", NullValueHandling = NullValueHandling.Ignore)]
        public string  M_KOD { get; set; }

        [JsonProperty(PropertyName = "DOVIZ_TIPI", NullValueHandling = NullValueHandling.Ignore)]
        public int?  DOVIZ_TIPI { get; set; }

        [JsonProperty(PropertyName = "DOVIZ_TURU", NullValueHandling = NullValueHandling.Ignore)]
        public int?  DOVIZ_TURU { get; set; }

        /// <summary>
        /// HESAPTUTMASEKLI and DOVIZLIMI are plain strings rather than bool or enum types, so any
        /// text the server sends is kept as is, and the client does no parsing or checking of
        /// allowed values.
        /// </summary>
        [JsonProperty(PropertyName = "HESAPTUTMASEKLI", NullValueHandling = NullValueHandling.Ignore)]
        public string  HESAPTUTMASEKLI { get; set; }

        [JsonProperty(PropertyName = "DOVIZLIMI", NullValueHandling = NullValueHandling.Ignore)]
        public string  DOVIZLIMI { get; set; }

        [JsonProperty(PropertyName = "Update_Kodu", NullValueHandling = NullValueHandling.Ignore)]
        public string  Update_Kodu { get; set; }

        [JsonProperty(PropertyName = "Plasiyer_Kodu", NullValueHandling = NullValueHandling.Ignore)]
        public string  Plasiyer_Kodu { get; set; }

        [JsonProperty(PropertyName = "LOKALDEPO", NullValueHandling = NullValueHandling.Ignore)]
        public int?  LOKALDEPO { get; set; }

        [JsonProperty(PropertyName = "EMAIL", NullValueHandling = NullValueHandling.Ignore)]
        public string  EMAIL { get; set; }

        [JsonProperty(PropertyName = "WEB", NullValueHandling = NullValueHandling.Ignore)]
        public string  WEB { get; set; }

        [JsonProperty(PropertyName = "KURFARKIBORC", NullValueHandling = NullValueHandling.Ignore)]
        public string  KURFARKIBORC { get; set; }

        [JsonProperty(PropertyName = "KURFARKIALAC", NullValueHandling = NullValueHandling.Ignore)]
        public string  KURFARKIALAC { get; set; }

        /// <summary>
        /// The reserve groups follow a fixed type pattern: S_ and C_ are string, F_ is double?, and
        /// B_, I_ and L_ are int?. ARPsSuppInfo uses the same keys with the same types, so these
        /// values can be copied between the two classes without conversion.
        /// </summary>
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

        [JsonProperty(PropertyName = "FIYATGRUBU", NullValueHandling = NullValueHandling.Ignore)]
        public string  FIYATGRUBU { get; set; }

        [JsonProperty(PropertyName = "KayitYapanKul", NullValueHandling = NullValueHandling.Ignore)]
        public string  KayitYapanKul { get; set; }

        /// <summary>
        /// KayitTarihi and DuzeltmeTarihi are DateTime? and are parsed like CM_RAP_TARIH, while the
        /// matching user fields beside them are plain strings.
        /// </summary>
        [JsonProperty(PropertyName = "KayitTarihi", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime?  KayitTarihi { get; set; }

        [JsonProperty(PropertyName = "DuzeltmeYapanKul", NullValueHandling = NullValueHandling.Ignore)]
        public string  DuzeltmeYapanKul { get; set; }

        [JsonProperty(PropertyName = "DuzeltmeTarihi", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime?  DuzeltmeTarihi { get; set; }

        /// <summary>
        /// ODEMETIPI and OnayNum are int?, but OnayTipi between them is a string, so a JSON number
        /// sent for OnayTipi is read as its text form rather than rejected.
        /// </summary>
        [JsonProperty(PropertyName = "ODEMETIPI", NullValueHandling = NullValueHandling.Ignore)]
        public int?  ODEMETIPI { get; set; }

        [JsonProperty(PropertyName = "OnayTipi", NullValueHandling = NullValueHandling.Ignore)]
        public string  OnayTipi { get; set; }

        [JsonProperty(PropertyName = "OnayNum", NullValueHandling = NullValueHandling.Ignore)]
        public int?  OnayNum { get; set; }

        [JsonProperty(PropertyName = "MUSTERIBAZIKDV", NullValueHandling = NullValueHandling.Ignore)]
        public string  MUSTERIBAZIKDV { get; set; }

        [JsonProperty(PropertyName = "AGIRLIK_ISK", NullValueHandling = NullValueHandling.Ignore)]
        public double?  AGIRLIK_ISK { get; set; }

        [JsonProperty(PropertyName = "CARI_TEL2", NullValueHandling = NullValueHandling.Ignore)]
        public string  CARI_TEL2 { get; set; }

        [JsonProperty(PropertyName = "CARI_TEL3", NullValueHandling = NullValueHandling.Ignore)]
        public string  CARI_TEL3 { get; set; }

        [JsonProperty(PropertyName = "FAX2", NullValueHandling = NullValueHandling.Ignore)]
        public string  FAX2 { get; set; }

        [JsonProperty(PropertyName = "GSM1", NullValueHandling = NullValueHandling.Ignore)]
        public string  GSM1 { get; set; }

        [JsonProperty(PropertyName = "GSM2", NullValueHandling = NullValueHandling.Ignore)]
        public string  GSM2 { get; set; }

        /// <summary>
        /// GEKAPHESAPLANMASIN is held as a string, so whatever value the server uses passes through
        /// without client-side interpretation.
        /// </summary>
        [JsonProperty(PropertyName = "GEKAPHESAPLANMASIN", NullValueHandling = NullValueHandling.Ignore)]
        public string  GEKAPHESAPLANMASIN { get; set; }

        /// <summary>
        /// Onceki_Kod, Sonraki_Kod and SONCARIKODU are independent strings; the class neither links
        /// nor checks them against CARI_KOD.
        /// </summary>
        [JsonProperty(PropertyName = "Onceki_Kod", NullValueHandling = NullValueHandling.Ignore)]
        public string  Onceki_Kod { get; set; }

        [JsonProperty(PropertyName = "Sonraki_Kod", NullValueHandling = NullValueHandling.Ignore)]
        public string  Sonraki_Kod { get; set; }

        [JsonProperty(PropertyName = "SONCARIKODU", NullValueHandling = NullValueHandling.Ignore)]
        public string  SONCARIKODU { get; set; }

        [JsonProperty(PropertyName = "TeslimCariBagliMi", NullValueHandling = NullValueHandling.Ignore)]
        public string  TeslimCariBagliMi { get; set; }

        [JsonProperty(PropertyName = "BagliCariKod", NullValueHandling = NullValueHandling.Ignore)]
        public string  BagliCariKod { get; set; }

        [JsonProperty(PropertyName = "FABRIKA_KODU", NullValueHandling = NullValueHandling.Ignore)]
        public string  FABRIKA_KODU { get; set; }

        [JsonProperty(PropertyName = "Teslimat_Periyod_Tipi", NullValueHandling = NullValueHandling.Ignore)]
        public string  Teslimat_Periyod_Tipi { get; set; }

        /// <summary>
        /// Teslimat_Gunu and NAKLIYE_SURESI are int? and end the record; like the rest, they are
        /// omitted from output whenever they are null.
        /// </summary>
        [JsonProperty(PropertyName = "Teslimat_Gunu", NullValueHandling = NullValueHandling.Ignore)]
        public int?  Teslimat_Gunu { get; set; }

        [JsonProperty(PropertyName = "NAKLIYE_SURESI", NullValueHandling = NullValueHandling.Ignore)]
        public int?  NAKLIYE_SURESI { get; set; }

    }
}
