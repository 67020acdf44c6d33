using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Services;
using Newtonsoft.Json;
using PdfSharp.Pdf.IO;
using Xunit;

/// <summary>The cloud client against the cloud stand-in of the test environment, serving the shipped demo data.</summary>
public class CloudServiceTests
{
    /// <summary>
    /// Reads the shipped demo transactions file directly, so each expected list is worked out from
    /// the data itself and not from ids written into the tests.
    /// </summary>
    static List<BankAccountTransactionResponse> FileTransactions() =>
        JsonConvert.DeserializeObject<List<BankAccountTransactionResponse>>(File.ReadAllText(Path.Combine(TestEnvironment.Root, "stubs", "EhoCloud", "data", "transactions.json")));

    public CloudServiceTests()
    {
        FintechEhoCloudService.BaseUrl = TestEnvironment.CloudUrl;
    }

    /// <summary>
    /// Blocks on the task's Result. Dates are passed as yyyy-MM-dd strings, and the unbounded query
    /// sends null dates with IsAllTime set.
    /// </summary>
    private static BankTransactionComposedResponse Query(string accountId, string start, string end, bool allTime = false) =>
        FintechEhoCloudService.GetBankAccountTransactions(new BankAccountTransactionRequest
        { AccountId = accountId, StartDate = start, EndDate = end, IsAllTime = allTime }).Result;

    [Fact]
    public void Transactions_OfOneAccount_InTheDateSpanOnly()
    {
        var result = Query("101", "2026-11-17", "2026-11-24");
        // Both ends are compared on Time.Date and are inclusive, so a transaction at 23:59 on 24
        // November still counts. Both id lists are sorted, so the order the service returns them
        // in does not matter.
        var expected = FileTransactions()
            .Where(t => t.AccountId == "101" && t.Time.Date >= new DateTime(2026, 11, 17) && t.Time.Date <= new DateTime(2026, 11, 24))
            .Select(t => t.Id).OrderBy(i => i).ToList();
        Assert.Null(result.ErrorMessage);
        // Requires more than one match, so the test cannot pass on two empty lists.
        Assert.True(expected.Count > 1);
        Assert.Equal(expected, result.Transactions.Select(t => t.Id).OrderBy(i => i).ToList());
        Assert.All(result.Transactions, t => Assert.Equal("TR120006701000000012345001", t.AccountIban));
    }

    [Fact]
    public void Transactions_OfAllAccounts_ForZero()
    {
        var all = FileTransactions();
        // Account "0" with IsAllTime and no dates is expected to return every record in the file,
        // spread over exactly accounts 101, 102 and 103.
        var allTime = Query("0", null, null, allTime: true);
        Assert.Equal(all.Count, allTime.Transactions.Count);
        Assert.Equal(new[] { "101", "102", "103" }, allTime.Transactions.Select(t => t.AccountId).Distinct().OrderBy(a => a));
        // The same start and end date selects that one day. More than one account in the answer
        // shows that "0" is not narrowed to a single account.
        var oneDay = Query("0", "2026-12-01", "2026-12-01");
        Assert.Equal(all.Count(t => t.Time.Date == new DateTime(2026, 12, 1)), oneDay.Transactions.Count);
        Assert.True(oneDay.Transactions.Select(t => t.AccountId).Distinct().Count() > 1);
        // An unknown account id is expected to give an empty Transactions list, not a null one.
        Assert.Empty(Query("999", "2026-11-01", "2026-12-31").Transactions);
    }

    [Fact]
    public void ExchangeRates_SpanAndTcmbDayOrEarlier()
    {
        var rates = FintechEhoCloudService.GetExchanges(new DateTime(2026, 11, 30), new DateTime(2026, 12, 2));
        Assert.Equal(6, rates.Count);
        // Rate dates are yyyy-MM-dd strings, which sort like dates, so the string range check
        // works as a date range check.
        Assert.All(rates, r => Assert.InRange(r.Date, "2026-11-30", "2026-12-02"));
        decimal usd1201 = rates.Single(r => r.Currency == "USD" && r.Date == "2026-12-01").ExchangeRate;
        var day = FintechEhoCloudService.GetExchangeRateFromTCMB("USD", new DateTime(2026, 12, 1));
        Assert.Null(day.ErrorMessage);
        // GetExchanges gives a decimal while the TCMB call gives a double, so the two are compared
        // as doubles to six decimal places.
        Assert.Equal((double)usd1201, day.ExchangeRate, 6);
        decimal usd1231 = FintechEhoCloudService.GetExchanges(new DateTime(2026, 12, 31), new DateTime(2026, 12, 31)).Single(r => r.Currency == "USD").ExchangeRate;
        // 10 January 2027 is expected to fall back to the latest earlier rate, the one for 31
        // December. 1 October 2026 has no rate on or before it and gives an error.
        Assert.Equal((double)usd1231, FintechEhoCloudService.GetExchangeRateFromTCMB("USD", new DateTime(2027, 1, 10)).ExchangeRate, 6);
        Assert.False(string.IsNullOrEmpty(FintechEhoCloudService.GetExchangeRateFromTCMB("USD", new DateTime(2026, 10, 1)).ErrorMessage));
    }

    /// <summary>
    /// The account, bank and tenant are fixed; only the document number and the token vary.
    /// </summary>
    private static TransactionDocumentPdfComposedResponse Receipt(string number, string token) =>
        FintechEhoCloudService.GetTransactionDocumentPdf(new TransactionDocumentPdfRequest
        { AccountId = "101", BankId = "67", DocumentNumber = number, IdmToken = token, TenantId = "demo-tenant" }).Result;

    [Fact]
    public void Receipt_IdmError_NotFound_AndImportablePdf()
    {
        var ykb = FileTransactions().First(t => t.AccountBankCode == "YapiKredi");
        // An empty IdmToken is expected to give exactly "IdmError" as the message.
        Assert.Equal("IdmError", Receipt(ykb.Id, "").ErrorMessage);
        var unknown = Receipt("NO-SUCH-DOC", "demo-token");
        Assert.False(string.IsNullOrEmpty(unknown.ErrorMessage));
        Assert.Null(unknown.Response);
        // A transaction's Id and its DocumetNumber are both accepted as the document number. Each
        // must give one byte array that PdfSharp opens as a one-page PDF.
        foreach (string number in new[] { ykb.Id, ykb.DocumetNumber })
        {
            var found = Receipt(number, "demo-token");
            Assert.Null(found.ErrorMessage);
            Assert.Single(found.Response.ByteData);
            using (var stream = new MemoryStream(found.Response.ByteData[0]))
                Assert.Equal(1, PdfReader.Open(stream, PdfDocumentOpenMode.Import).PageCount);
        }
    }
}
