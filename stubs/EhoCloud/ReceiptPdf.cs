// Stands in for the cloud banking service: builds the receipt (dekont) PDF of one demo
// transaction with PDFsharp, using the DejaVu Sans font of the system.
using System;
using System.Globalization;
using System.IO;
using eLogoBanking.Common.Models;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace EhoCloud
{
    internal static class ReceiptPdf
    {
        private static readonly object Sync = new object();
        private static readonly CultureInfo Turkish = new CultureInfo("tr-TR");

        /// <summary>A one-page PDF with the bank, account, date, amount, description and opposite party.</summary>
        public static byte[] Create(BankAccountTransactionResponse t)
        {
            lock (Sync)
            {
                if (GlobalFontSettings.FontResolver == null)
                {
                    GlobalFontSettings.FontResolver = new DejaVuFontResolver();
                }
                var document = new PdfDocument();
                document.Info.Title = "Dekont " + t.Id;
                var page = document.AddPage();
                using (var gfx = XGraphics.FromPdfPage(page))
                {
                    var title = new XFont("DejaVu Sans", 16, XFontStyleEx.Bold);
                    var font = new XFont("DejaVu Sans", 11);
                    string currency = t.CurrencyCode == "TRY" ? "TL" : t.CurrencyCode;
                    string opposite = string.Join(" ", t.OppositeIban, t.OppositeAccountNumber, t.OppositeIdOrTaxNumber).Trim();
                    string[] lines =
                    {
                        "Banka: " + t.AccountBankName,
                        "Hesap: " + t.AccountIban + " (" + t.AccountNumber + ")",
                        "Tarih: " + t.Time.ToString("dd.MM.yyyy HH:mm", Turkish),
                        "Tutar: " + t.Amount.ToString("N2", Turkish) + " " + currency,
                        "Açıklama: " + t.Description,
                        "Karşı taraf: " + (opposite.Length > 0 ? opposite : "-"),
                        "Dekont no: " + t.DocumetNumber,
                        "İşlem no: " + t.Id
                    };
                    double y = 60;
                    gfx.DrawString("Banka Dekontu", title, XBrushes.Black, 50, y);
                    foreach (string line in lines)
                    {
                        y += 24;
                        gfx.DrawString(line, font, XBrushes.Black, 50, y);
                    }
                }
                using (var stream = new MemoryStream())
                {
                    document.Save(stream, false);
                    return stream.ToArray();
                }
            }
        }

        /// <summary>Serves DejaVu Sans (regular and bold) for every family name PDFsharp asks for.</summary>
        private class DejaVuFontResolver : IFontResolver
        {
            private const string Folder = "/usr/share/fonts/truetype/dejavu/";

            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                return new FontResolverInfo(isBold ? "DejaVuSans-Bold" : "DejaVuSans");
            }

            public byte[] GetFont(string faceName)
            {
                string file = Path.Combine(Folder, faceName + ".ttf");
                return File.ReadAllBytes(File.Exists(file) ? file : Path.Combine(Folder, "DejaVuSans.ttf"));
            }
        }
    }
}
