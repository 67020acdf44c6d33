// Stands in for the cloud banking service: an HttpListener server on 127.0.0.1 that serves the
// demo data folder (settings.json, accounts.json, transactions.json, exchanges.json) by the routes
// the client FintechEhoCloudService calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using eLogoBanking.Common.Models;
using Newtonsoft.Json;

namespace EhoCloud
{
    public static class EhoCloudServer
    {
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        /// <summary>Starts serving the data folder on http://127.0.0.1:port/; Stop() the listener to end.</summary>
        public static HttpListener Start(int port, string dataFolder)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            var thread = new Thread(() => Listen(listener, dataFolder)) { IsBackground = true, Name = "EhoCloud" };
            thread.Start();
            return listener;
        }

        /// <summary>args: port dataFolder. Runs until killed.</summary>
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 5080;
            string dataFolder = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "data");
            Start(port, Path.GetFullPath(dataFolder));
            Console.WriteLine("EhoCloud stand-in listening on http://127.0.0.1:" + port + "/ (data: " + Path.GetFullPath(dataFolder) + ")");
            Thread.Sleep(Timeout.Infinite);
        }

        private static void Listen(HttpListener listener, string dataFolder)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context, dataFolder));
            }
        }

        private static void Handle(HttpListenerContext context, string dataFolder)
        {
            try
            {
                var request = context.Request;
                string route = request.Url.AbsolutePath.Trim('/').ToLowerInvariant();
                string method = request.HttpMethod;
                if (route == "api/settings" && method == "GET")
                {
                    Reply(context, 200, Read<FirmSettings>(dataFolder, "settings.json"));
                }
                else if (route == "api/transactions" && method == "POST")
                {
                    Transactions(context, dataFolder, Body<BankAccountTransactionRequest>(request));
                }
                else if (route == "api/exchanges" && method == "GET")
                {
                    Exchanges(context, dataFolder, request.QueryString["start"], request.QueryString["end"]);
                }
                else if (route == "api/tcmb" && method == "GET")
                {
                    Tcmb(context, dataFolder, request.QueryString["currency"], request.QueryString["date"]);
                }
                else if (route == "api/document" && method == "POST")
                {
                    Document(context, dataFolder, Body<TransactionDocumentPdfRequest>(request));
                }
                else
                {
                    Reply(context, 404, "Bilinmeyen adres: " + method + " /" + route);
                }
            }
            catch (Exception ex)
            {
                try
                {
                    Reply(context, 500, ex.Message);
                }
                catch (Exception)
                {
                    // the client has gone
                }
            }
        }

        private static void Transactions(HttpListenerContext context, string dataFolder, BankAccountTransactionRequest req)
        {
            if (req == null)
            {
                Reply(context, 400, "İstek boş.");
                return;
            }
            DateTime start = DateTime.MinValue, end = DateTime.MaxValue;
            if (!req.IsAllTime && !(TryDate(req.StartDate, out start) && TryDate(req.EndDate, out end)))
            {
                Reply(context, 400, "Geçersiz tarih aralığı: " + req.StartDate + " - " + req.EndDate);
                return;
            }
            var rows = Read<List<BankAccountTransactionResponse>>(dataFolder, "transactions.json")
                .Where(t => req.AccountId == "0" || t.AccountId == req.AccountId)
                .Where(t => req.IsAllTime || (t.Time.Date >= start && t.Time.Date <= end))
                .OrderBy(t => t.Time)
                .ToList();
            Reply(context, 200, rows);
        }

        private static void Exchanges(HttpListenerContext context, string dataFolder, string startText, string endText)
        {
            if (!TryDate(startText, out DateTime start) || !TryDate(endText, out DateTime end))
            {
                Reply(context, 400, "Geçersiz tarih aralığı: " + startText + " - " + endText);
                return;
            }
            var rows = Read<List<ExchangeRates>>(dataFolder, "exchanges.json")
                .Where(r => TryDate(r.Date, out DateTime d) && d >= start && d <= end)
                .ToList();
            Reply(context, 200, rows);
        }

        private static void Tcmb(HttpListenerContext context, string dataFolder, string currency, string dateText)
        {
            if (string.IsNullOrEmpty(currency) || !TryDate(dateText, out DateTime date))
            {
                Reply(context, 400, "Geçersiz döviz ya da tarih: " + currency + " " + dateText);
                return;
            }
            var rate = Read<List<ExchangeRates>>(dataFolder, "exchanges.json")
                .Where(r => string.Equals(r.Currency, currency, StringComparison.OrdinalIgnoreCase))
                .Select(r => new { Rate = r, Ok = TryDate(r.Date, out DateTime d), Day = d })
                .Where(r => r.Ok && r.Day <= date)
                .OrderByDescending(r => r.Day)
                .FirstOrDefault();
            if (rate == null)
            {
                Reply(context, 404, "Kur bulunamadı: " + currency + " " + dateText);
                return;
            }
            Reply(context, 200, new TcmbComposedExchangeRateResponse { ExchangeRate = (double)rate.Rate.ExchangeRate });
        }

        private static void Document(HttpListenerContext context, string dataFolder, TransactionDocumentPdfRequest req)
        {
            if (string.IsNullOrWhiteSpace(req?.IdmToken))
            {
                Reply(context, 401, "Oturum anahtarı yok.");
                return;
            }
            var transaction = string.IsNullOrEmpty(req.DocumentNumber) ? null : Read<List<BankAccountTransactionResponse>>(dataFolder, "transactions.json")
                .FirstOrDefault(t => t.Id == req.DocumentNumber || t.DocumetNumber == req.DocumentNumber);
            if (transaction == null)
            {
                Reply(context, 404, "Dekont bulunamadı: " + req.DocumentNumber);
                return;
            }
            Reply(context, 200, new TransactionDocumentPdfResponse { ByteData = new[] { ReceiptPdf.Create(transaction) } });
        }

        private static bool TryDate(string text, out DateTime date)
        {
            bool ok = DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
            return ok;
        }

        private static T Read<T>(string dataFolder, string file)
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(dataFolder, file), Encoding.UTF8));
        }

        private static T Body<T>(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
            }
        }

        /// <summary>Writes a model as JSON (200) or a message as plain text (errors).</summary>
        private static void Reply(HttpListenerContext context, int status, object body)
        {
            bool isText = body is string;
            byte[] bytes = Encoding.UTF8.GetBytes(isText ? (string)body : JsonConvert.SerializeObject(body, JsonSettings));
            var response = context.Response;
            response.StatusCode = status;
            response.ContentType = isText ? "text/plain; charset=utf-8" : "application/json; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.OutputStream.Close();
        }
    }
}
