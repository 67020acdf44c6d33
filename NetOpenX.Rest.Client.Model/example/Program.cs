using System;
using System.Collections.Generic;
using NetOpenX.Rest.Client.Model.Enums;
using NetOpenX.Rest.Client.Model.NetOpenX;
using Newtonsoft.Json;

/// <summary>
/// Builds a few model objects, prints their JSON, then reads a JSON text back into one of them.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Null members are left out; 0, false and "" are written.
        var account = new ARPsPrimInfo
        {
            CARI_KOD = "120.01.001", CARI_ISIM = "ABC Ticaret Ltd", Sube_Kodu = 0, ACIK1 = ""
        };
        Print("ARPsPrimInfo", account);

        var bom = new BOMItem
        {
            Mamul_Kodu = "M-100", Ham_Kodu = "H-200", Miktar = 2.5, FireMik = 0,
            MiktarSabitle = false, Mrp = JTAltPolitikaMrp.Kullan
        };
        Print("BOMItem", bom);

        // DovizAdi, STra_DovizAdi, KalemSeri, Asorti and KosulMalFazlasiIsle have no Ignore,
        // so they are always written, null as null.
        var line = new ItemSlipLines
        {
            StokKodu = "S-1", Sira = 0, STra_GCMIK = 10, KoliStok = false,
            SatirBaziAciks = new List<string>()
        };
        Print("ItemSlipLines", line);

        var json = "{\"BelgeNo\":\"T-0001\",\"BelgeTipi\":\"Teklif\",\"kurlarguncellensin\":true,"
            + "\"BelgeTarihi\":\"2026-11-16T00:00:00\",\"Name\":null}";
        Console.WriteLine("Read: " + json);
        var offer = JsonConvert.DeserializeObject<DemandOffer>(json);
        Console.WriteLine("  BelgeNo = " + offer.BelgeNo);
        Console.WriteLine("  BelgeTipi = " + offer.BelgeTipi);
        Console.WriteLine("  KurlarGuncellensin = " + offer.KurlarGuncellensin);
        Console.WriteLine("  BelgeTarihi = " + offer.BelgeTarihi?.ToString("yyyy-MM-dd"));
        Console.WriteLine("  Name is null: " + (offer.Name == null));
        Print("DemandOffer written again", offer);
    }

    private static void Print(string title, object model)
    {
        Console.WriteLine(title + ": " + JsonConvert.SerializeObject(model));
    }
}
