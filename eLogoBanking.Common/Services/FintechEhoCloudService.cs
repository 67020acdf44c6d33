/*
 * Calls the cloud banking service over HTTP with JSON bodies through one shared HttpClient. Each
 * public method goes through SendAsync, which joins BaseUrl with a route, sends the request object
 * as JSON when one is given, and returns a Result holding either the deserialised value or an
 * error text. The public methods copy that pair into their composed response types. GetExchanges
 * and GetExchangeRateFromTCMB block on the async call. BaseUrl is shared static state that must be
 * set first, or every call ends with an error text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using eLogoBanking.Common.Models;
using Newtonsoft.Json;

namespace eLogoBanking.Common.Services
{
    /// <summary>
    /// Client of the cloud banking service (HTTP + JSON). Never throws: the composed results
    /// carry ErrorMessage = "IdmError" on HTTP 401 and the error text on any other failure.
    /// </summary>
    public static class FintechEhoCloudService
    {
        /// <summary>
        /// One static client is reused by every call. Its timeout applies per request, and an
        /// expiry surfaces as an exception that SendAsync catches.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        /// <summary>Base address of the service, e.g. "http://127.0.0.1:5080/".</summary>
        public static string BaseUrl { get; set; }

        public static async Task<ComposedFirmSettings> GetAllSettings()
        {
            var result = await SendAsync<FirmSettings>(HttpMethod.Get, "api/settings", null).ConfigureAwait(false);
            // On failure FirmSettings stays null and ErrorMessage holds the text; on success
            // ErrorMessage is null.
            return new ComposedFirmSettings { FirmSettings = result.Value, ErrorMessage = result.Error };
        }

        public static async Task<BankTransactionComposedResponse> GetBankAccountTransactions(BankAccountTransactionRequest request)
        {
            var result = await SendAsync<List<BankAccountTransactionResponse>>(HttpMethod.Post, "api/transactions", request).ConfigureAwait(false);
            return new BankTransactionComposedResponse { Transactions = result.Value, ErrorMessage = result.Error };
        }

        public static async Task<TransactionDocumentPdfComposedResponse> GetTransactionDocumentPdf(TransactionDocumentPdfRequest request)
        {
            var result = await SendAsync<TransactionDocumentPdfResponse>(HttpMethod.Post, "api/document", request).ConfigureAwait(false);
            return new TransactionDocumentPdfComposedResponse { Response = result.Value, ErrorMessage = result.Error };
        }

        /// <summary>The service's daily rates between the two dates; empty on failure.</summary>
        public static List<ExchangeRates> GetExchanges(DateTime start, DateTime end)
        {
            string route = "api/exchanges?start=" + FormatDate(start) + "&end=" + FormatDate(end);
            // The awaits inside SendAsync use ConfigureAwait(false), so their continuations do not
            // need the caller's context while this thread blocks.
            var result = SendAsync<List<ExchangeRates>>(HttpMethod.Get, route, null).ConfigureAwait(false).GetAwaiter().GetResult();
            // Any error text is dropped here; a failed call or a null body gives an empty list.
            return result.Value ?? new List<ExchangeRates>();
        }

        /// <summary>The central bank's rate of the currency on the date (or the latest earlier one).</summary>
        public static TcmbComposedExchangeRateResponse GetExchangeRateFromTCMB(string currency, DateTime date)
        {
            // A null currency is sent as an empty query value.
            string route = "api/tcmb?currency=" + Uri.EscapeDataString(currency ?? "") + "&date=" + FormatDate(date);
            var result = SendAsync<TcmbComposedExchangeRateResponse>(HttpMethod.Get, route, null).ConfigureAwait(false).GetAwaiter().GetResult();
            var response = result.Value ?? new TcmbComposedExchangeRateResponse();
            // This overwrites any ErrorMessage that came inside the body, so on success it is
            // reset to null even if the service's JSON carried one.
            response.ErrorMessage = result.Error;
            return response;
        }

        private static string FormatDate(DateTime date)
        {
            // The invariant culture keeps the digits and separators fixed whatever the machine's
            // culture.
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        private class Result<T>
        {
            /// <summary>
            /// Value is filled only on a success status. Error is filled otherwise, including when
            /// deserialising a success body throws.
            /// </summary>
            public T Value;
            public string Error;
        }

        private static async Task<Result<T>> SendAsync<T>(HttpMethod method, string route, object body)
        {
            var result = new Result<T>();
            try
            {
                string baseUrl = BaseUrl ?? "";
                // Without the trailing slash, joining with the route would replace the base's last
                // path segment: a base ending in /app would lose app.
                if (!baseUrl.EndsWith("/"))
                {
                    baseUrl += "/";
                }
                // An empty BaseUrl becomes "/", which is not an absolute URI, so new Uri throws
                // and the catch turns that into the error text.
                using (var message = new HttpRequestMessage(method, new Uri(new Uri(baseUrl), route)))
                {
                    if (body != null)
                    {
                        message.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                    }
                    using (var response = await _client.SendAsync(message).ConfigureAwait(false))
                    {
                        // The body is read before the status check so that a failure reply's text
                        // can become the error.
                        string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        if (response.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            // A 401 always gives the fixed text IdmError, whatever the body says,
                            // so callers can tell an authorisation failure from other errors.
                            result.Error = "IdmError";
                        }
                        else if (!response.IsSuccessStatusCode)
                        {
                            // For example, a 500 reply with an empty body gives "500 Internal
                            // Server Error"; with a non-blank body, the body text becomes the
                            // error.
                            result.Error = string.IsNullOrWhiteSpace(text)
                                ? (int)response.StatusCode + " " + response.ReasonPhrase
                                : text;
                        }
                        else
                        {
                            // An empty success body deserialises to null with no error set.
                            result.Value = JsonConvert.DeserializeObject<T>(text);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // GetBaseException gives the innermost exception, so a failure wrapped inside
                // HttpRequestException reports the inner message.
                result.Error = (ex.GetBaseException() ?? ex).Message;
            }
            return result;
        }
    }
}
