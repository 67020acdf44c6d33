/*
 * Declares a data class for one line of an item slip, sent and received as JSON through
 * Newtonsoft.Json. It has no methods, so all of its behaviour comes from how the serializer treats
 * each property. Almost every property is nullable and marked to be skipped when null, so a caller
 * sets only the fields it wants to send and the JSON carries nothing for the rest. The first five
 * properties have no such marking and are always written. No property sets an explicit JSON name,
 * so each key is the property name exactly as spelled.
 */
using Newtonsoft.Json;
using NetOpenX.Rest.Client.Model.Enums;
using System;
using System.Collections.Generic;

namespace NetOpenX.Rest.Client.Model.NetOpenX
{
    // ---------- ItemSlip Line DTO ----------
    public class ItemSlipLines
    {
        /// <summary>
        /// DovizAdi and STra_DovizAdi have no ignore-null setting, so a null here is written as an
        /// explicit JSON null instead of being left out, and an explicit null on read sets the
        /// property to null.
        /// </summary>
        public string DovizAdi { get; set; }
        public string STra_DovizAdi { get; set; }
        /// <summary>
        /// KalemSeri and Asorti are also always written: a null list becomes JSON null and an empty
        /// list becomes [], so null and empty produce different JSON.
        /// </summary>
        public List<ItemSlipLineSeries> KalemSeri { get; set; }
        public List<ItemSlipLinesAssortment> Asorti { get; set; }
        /// <summary>
        /// A plain bool is always present in the JSON, and a new instance sends false unless the
        /// caller sets it.
        /// </summary>
        public bool KosulMalFazlasiIsle { get; set; }

        /// <summary>
        /// From here on, each property is skipped on write when null. On read, a JSON null leaves
        /// the property at its current value instead of assigning null, so a freshly built instance
        /// keeps null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Meta Meta { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string StokKodu { get; set; }

        /// <summary>
        /// Being int?, Sira tells "not set" (null, omitted) apart from zero, which is written as 0.
        /// The same holds for every nullable number and date below, so a caller who wants to send a
        /// real zero must assign it.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Sira { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string STra_FATIRSNO { get; set; }

        /// <summary>
        /// Quantities and prices use double, so a decimal such as 0.1 goes out as its nearest
        /// double, and sums of them can leave small remainders. Json.NET writes a whole value such
        /// as 5 as 5.0.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? STra_GCMIK { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? STra_GCMIK2 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? CEVRIM { get; set; }

        /// <summary>
        /// With default Json.NET settings, dates go out as ISO 8601 text and keep their
        /// DateTimeKind: a Utc value gets a Z, a Local value gets an offset, and an Unspecified
        /// value gets neither.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? STra_TAR { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? STra_NF { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? STra_BF { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? STra_IAF { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? STra_KDV { get; set; }

        /// <summary>
        /// This is the first of six STra_SatIsk values: this one, 2, and later 3 to 6, which sit
        /// apart in the class. Each is omitted on its own when null, so setting only one sends only
        /// that one.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? STra_SatIsk { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? STra_SatIsk2 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? STra_MALFISK { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string STra_HTUR { get; set; }

        /// <summary>
        /// STra_DOVTIP is separate from Firmadovtip, DOVTIP and DOVIZ_TURU further down. Nothing in
        /// the class copies a value between them, so each is sent only if it is set itself.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? STra_DOVTIP { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? PROMASYON_KODU { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? STra_DOVFIAT { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? STra_ODEGUN { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string STra_KOD1 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string STra_KOD2 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string STra_SIPNUM { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string STra_SIP_TURU { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Plasiyer_Kodu { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Ekalanneden { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Ekalan { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Ekalan1 { get; set; }

        /// <summary>
        /// Names mix Stra_ and STra_ prefixes. On read, Json.NET tries an exact key match first and
        /// then a case-insensitive one, but on write it uses the spelling shown, so recasing a
        /// property changes the outgoing key.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? Stra_Otv { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Redneden { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? STra_SIPKONT { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Ambarkabulno { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Firmadovtip { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? Firmadovtut { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? Firmadovmal { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Update_Kodu { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Irsaliyeno { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Irsaliyetar { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Stra_KosulK { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Ecza_fat_tip { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? STra_testar { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Olcubr { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Vadetar { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Listeno { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? BaglantiNo { get; set; }

        /// <summary>
        /// BrCevrim1 and BrCevrim2 are independent of the BRCevrims list at the end of the class.
        /// Nothing here links them, so they are serialized separately and can hold different
        /// values.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? BrCevrim1 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? BrCevrim2 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? Yed_Bf { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string STra_BGTIP { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string MuhasebeKodu { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ReferansKodu { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string C_Yedek6 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ProjeKodu { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string STra_FTIRSIP { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string STra_CARI_KOD { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string STra_GC { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? DEPO_KODU { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Gir_Depo_Kodu { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string STra_ACIK { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Stra_OnayTipi { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Stra_OnayNum { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Stra_SubeKodu { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Stok_IsletmeKod { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Stok_SubeKod { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Stra_Exporttype { get; set; }

        /// <summary>
        /// IncKeyNo and IncKeyNo2 follow the int? rule: null is omitted and 0 is written, so
        /// leaving them unset is not the same as sending zero.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? IncKeyNo { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? IncKeyNo2 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? TesMik { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? TesMFMik { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string MALADI { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string SATREF_KOD { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string STOK_GRKOD { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string STOK_FIYATKODU { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? STMUHDKOD { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? SONGIRBFIAT { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string OBR1 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string OBR2 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string OBR3 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? SabitDepKod { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? DOVTIP { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? DOVIZ_TURU { get; set; }

        /// <summary>
        /// Fiyatlar1 to Fiyatlar7 are seven separate properties, not a list. Each is omitted or
        /// sent on its own, and there is no index to loop over.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? Fiyatlar1 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? Fiyatlar2 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? Fiyatlar3 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? Fiyatlar4 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? Fiyatlar5 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? Fiyatlar6 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? Fiyatlar7 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Kilit { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? SatisKDVOran { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? AlisKDVOran { get; set; }

        /// <summary>
        /// A nullable enum: null is omitted, and a set value is written as its number under default
        /// settings. Renumbering or reordering the enum's members therefore changes what is sent
        /// for an existing value.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public JTFatKalemIskTipi? Isk_Flag { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? SipTesKont { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Mamulmu { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string SeriTakibi { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? Stra_Exportmik { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? STra_SatIsk3 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Stra_KosTar { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Stra_FiyatTar { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string S_Yedek2 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? Kul_Mik { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Fiat_birimi { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Satici_Kodu { get; set; }

        /// <summary>
        /// Sat_IskTipleri1 to 3 sit here and 4 to 6 further down. All six are independent int?
        /// values with the same omit-when-null rule.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Sat_IskTipleri1 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Sat_IskTipleri2 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Sat_IskTipleri3 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Koli_Inc { get; set; }

        /// <summary>
        /// bool? gives three states. Null is left out of the JSON while false is written, so an
        /// explicit false and an unset value differ on the wire.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? KoliStok { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Tur { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Stra_FiiliTar { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? BirimPuan { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? PuanDeger { get; set; }

        /// <summary>
        /// KalemGenIskOran1 to 3 are three independent double? values. Leaving one null drops it
        /// from the JSON, while 0.0 is written as 0.0.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? KalemGenIskOran1 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? KalemGenIskOran2 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? KalemGenIskOran3 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? OtvFlag { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? Otvtut { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? STra_SatIsk4 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? STra_SatIsk5 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? STra_SatIsk6 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Kull1S { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? KKMalF { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Stra_FiyatBirimi { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Stra_IrsKont { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string SatisKilit { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? Payda_1 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? D_YEDEK10 { get; set; }

        /// <summary>
        /// Sat_IskTipleri4 to 6 continue the series of type values begun at Sat_IskTipleri1 and
        /// follow the same int? rule.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Sat_IskTipleri4 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Sat_IskTipleri5 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Sat_IskTipleri6 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string YapKod { get; set; }

        /// <summary>
        /// EsnekMi is tri-state like KoliStok: unset is omitted and false is sent as false.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? EsnekMi { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? SeriSayisi { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? Stra_OTVFiat { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? BolgeFark { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string KunyeNo { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string MalSahibi { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string MalSahibiTCKNO { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? GEKAPTutar { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? GEKAPAmbTutar { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? KalemStopajOran { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? SevkSubeDepo { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string MusteriyeSevk { get; set; }

        /// <summary>
        /// The ignore setting covers only the list itself. A null list is omitted and an empty one
        /// is written as [], while null strings inside the list are still written as null elements.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<string> SatirBaziAciks { get; set; }

        /// <summary>
        /// The same rule applies to this List&lt;double&gt;. On a fresh instance, reading a JSON
        /// array creates a new list, and a JSON null leaves the property null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<double> BRCevrims { get; set; }
    }
}
