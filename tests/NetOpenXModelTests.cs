/*
 * The REST model classes are serialized with Newtonsoft.Json's default settings, and the tests
 * check that their member attributes shape the JSON: which nulls are dropped, key names, enums as
 * names and numeric ranges. Output is parsed into a JObject so keys, their order and token types
 * can be checked, not raw text. Reading is tested both by deserializing and by PopulateObject on
 * an existing instance.
 */
using System;
using System.Collections.Generic;
using NetOpenX.Rest.Client.Model;
using NetOpenX.Rest.Client.Model.Enums;
using NetOpenX.Rest.Client.Model.NetOpenX;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>The NetOpenX REST model classes write and read JSON as their comments say.</summary>
public class NetOpenXModelTests
{
    private static JObject Write(object model) => JObject.Parse(JsonConvert.SerializeObject(model));

    // A record goes out and comes back as its attributes say.
    [Fact]
    public void RoundTripThroughJson()
    {
        // Sira = 0 and KoliStok = false are set on purpose, to show that default values survive
        // the trip.
        var line = new ItemSlipLines
        {
            Meta = new Meta(), StokKodu = "S-1", Sira = 0, STra_GCMIK = 2.5, KoliStok = false,
            STra_TAR = new DateTime(2026, 11, 16), Isk_Flag = JTFatKalemIskTipi.Tutar,
            KalemSeri = new List<ItemSlipLineSeries> { new ItemSlipLineSeries() },
            BRCevrims = new List<double> { 1, 0.5 }
        };
        var json = JsonConvert.SerializeObject(line);
        var back = JsonConvert.DeserializeObject<ItemSlipLines>(json);

        // Writing the read-back object gives the same text, so no member is lost, changed or
        // reordered.
        Assert.Equal(json, JsonConvert.SerializeObject(back));
        Assert.Equal("S-1", back.StokKodu);
        Assert.Equal(0, back.Sira);
        Assert.Equal(JTFatKalemIskTipi.Tutar, back.Isk_Flag);
        Assert.Equal(new DateTime(2026, 11, 16), back.STra_TAR);
        Assert.Single(back.KalemSeri);
        // Members that were never set stay null after reading.
        Assert.Null(back.Asorti);
        Assert.Null(back.Fiyatlar1);
    }

    // Ignore drops only null; 0, false, "" and [] are written as values.
    [Fact]
    public void NullLeftOut_ZeroFalseEmptyWritten()
    {
        // With nothing set, both classes write {}, so every one of their members is expected to be
        // null by default and left out.
        Assert.Equal(new JObject(), Write(new ARPsPrimInfo()));
        Assert.Equal(new JObject(), Write(new BOMItem()));

        var a = Write(new ARPsPrimInfo { ISLETME_KODU = 0, CARI_KOD = "", NAKLIYE_KATSAYISI = 0.0 });
        // Exactly the three members that were set appear, even though they hold 0, "" and 0.0.
        Assert.Equal(3, a.Count);
        Assert.Equal(0, (int)a["ISLETME_KODU"]);
        Assert.Equal("", (string)a["CARI_KOD"]);
        Assert.Equal(0.0, (double)a["NAKLIYE_KATSAYISI"]);

        var d = Write(new DemandOffer { KurlarGuncellensin = false });
        // false is written as a Boolean token and not dropped.
        Assert.Equal(JTokenType.Boolean, d["KurlarGuncellensin"].Type);
        Assert.Single(d);

        var l = Write(new ItemSlipLines { Sira = 0, SatirBaziAciks = new List<string>() });
        Assert.Equal(0, (int)l["Sira"]);
        Assert.Empty((JArray)l["SatirBaziAciks"]);
        // STra_GCMIK was not set, so it is left out, while the empty list SatirBaziAciks is
        // written as [].
        Assert.False(l.ContainsKey("STra_GCMIK"));
    }

    // Members without NullValueHandling.Ignore are always written: null as null, false as false.
    [Theory]
    [InlineData("DovizAdi")]
    [InlineData("STra_DovizAdi")]
    [InlineData("KalemSeri")]
    [InlineData("Asorti")]
    public void MembersWithoutIgnore_WrittenAsNull(string key)
    {
        var j = Write(new ItemSlipLines());
        Assert.Equal(JTokenType.Null, j[key].Type);
        Assert.False((bool)j["KosulMalFazlasiIsle"]);
        // A default ItemSlipLines writes five keys: the four members without Ignore as null, plus
        // KosulMalFazlasiIsle as false.
        Assert.Equal(5, j.Count);
    }

    // PropertyName is written verbatim and read back whatever the case.
    [Theory]
    [InlineData("Sube_Kodu")]
    [InlineData("sube_kodu")]
    [InlineData("SUBE_KODU")]
    public void PropertyNameVerbatimOnWrite_CaseInsensitiveOnRead(string key)
    {
        var j = Write(new ARPsPrimInfo { Sube_Kodu = 7, Rapor_Kodu2 = "R" });
        // Keys are written exactly as named and in declaration order, Sube_Kodu before
        // Rapor_Kodu2.
        Assert.Equal(new[] { "Sube_Kodu", "Rapor_Kodu2" }, new[] { ((JProperty)j.First).Name, ((JProperty)j.Last).Name });

        // Newtonsoft.Json falls back to a case-insensitive name match when reading, so all three
        // spellings fill Sube_Kodu.
        var back = JsonConvert.DeserializeObject<ARPsPrimInfo>("{\"" + key + "\":7,\"rapor_kodu2\":\"R\"}");
        Assert.Equal(7, back.Sube_Kodu);
        Assert.Equal("R", back.Rapor_Kodu2);
    }

    // Ignore also applies when reading: a JSON null leaves the current value.
    [Fact]
    public void JsonNullOnRead_KeepsCurrentValue()
    {
        var when = new DateTime(2026, 12, 1);
        var model = new ARPsPrimInfo { KayitTarihi = when, CARI_KOD = "X" };
        // NullValueHandling.Ignore also skips JSON nulls on reading, so PopulateObject keeps the
        // values already set.
        JsonConvert.PopulateObject("{\"KayitTarihi\":null,\"CARI_KOD\":null}", model);
        Assert.Equal(when, model.KayitTarihi);
        Assert.Equal("X", model.CARI_KOD);
    }

    // Enums go out by member name and come back from it.
    [Fact]
    public void Enum_WrittenAndReadByName()
    {
        // Enum members are written as their member name strings, not as numbers.
        var j = Write(new BOMItem { AmbarCikisFisi = JTAlternatifPolitikalar.Kullan, Mrp = JTAltPolitikaMrp.Kullanma });
        Assert.Equal("Kullan", (string)j["AmbarCikisFisi"]);
        Assert.Equal("Kullanma", (string)j["Mrp"]);

        var back = JsonConvert.DeserializeObject<BOMItem>(j.ToString());
        Assert.Equal(JTAlternatifPolitikalar.Kullan, back.AmbarCikisFisi);
        Assert.Equal(JTAltPolitikaMrp.Kullanma, back.Mrp);
        Assert.Equal(JTFaturaTip.Teklif, JsonConvert.DeserializeObject<DemandOffer>("{\"BelgeTipi\":\"Teklif\"}").BelgeTipi);
    }

    // Values the member types cannot hold are refused on reading.
    [Theory]
    [InlineData(typeof(BOMItem), "{\"Mrp\":\"NoSuchName\"}")]
    [InlineData(typeof(BOMItem), "{\"UretimSonuKaydi\":\"NoSuchName\"}")]
    [InlineData(typeof(DemandOffer), "{\"BelgeTipi\":\"NoSuchName\"}")]
    [InlineData(typeof(ItemSlipLines), "{\"Isk_Flag\":\"NoSuchName\"}")]
    [InlineData(typeof(ItemSlipLines), "{\"KosulMalFazlasiIsle\":null}")]
    [InlineData(typeof(BOMItem), "{\"IncKeyNo\":2147483648}")]
    [InlineData(typeof(CheckAndPNoteStatements), "{\"DovizTipi\":32768}")]
    [InlineData(typeof(ItemSlipLines), "{\"BRCevrims\":[1,null]}")]
    public void UnfitValue_Refused(Type type, string json)
    {
        // The cases cover unknown enum names, null for a member that is expected to refuse null,
        // 2147483648 (one past int.MaxValue), 32768 (one past short.MaxValue), and a null element
        // in a list of doubles. ThrowsAny accepts any JsonException subtype, whether a reader or a
        // serialization error.
        Assert.ThrowsAny<JsonException>(() => JsonConvert.DeserializeObject(json, type));
    }
}
