namespace eLogoBanking.Common.Models
{
    /// <summary>A daily exchange rate of the cloud service.</summary>
    public class ExchangeRates
    {
        public string Currency { get; set; }
        /// <summary>yyyy-MM-dd</summary>
        public string Date { get; set; }
        public decimal ExchangeRate { get; set; }
    }

    /// <summary>Result of the TCMB rate query; ErrorMessage is set on failure.</summary>
    public class TcmbComposedExchangeRateResponse
    {
        public string ErrorMessage { get; set; }
        public double ExchangeRate { get; set; }
    }

    /// <summary>Currency and opposite currency of a statement row.</summary>
    public class CurrencyKeys
    {
        public int CurrencyType { get; set; }
        public double? CurrencyAmount { get; set; }
        public int OppositeCurrencyType { get; set; }
        public string OppositeCurrencyName { get; set; }
        public double? OppositeCurrencyAmount { get; set; }
        public bool OppositeCurrencyCanChange { get; set; }
        public UserCurrencyResourceType userCurrencyResourceType { get; set; }
    }
}
