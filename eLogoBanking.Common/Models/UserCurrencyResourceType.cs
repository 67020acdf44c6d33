namespace eLogoBanking.Common.Models
{
    /// <summary>Where an exchange rate was taken from.</summary>
    public enum UserCurrencyResourceType
    {
        ERP,
        TCMB
    }
}
