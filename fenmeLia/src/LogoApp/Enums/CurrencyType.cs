namespace fenmeLia.LogoApp.Enums
{
    /// <summary>The plug-in's currency numbers (keys of Constant.NetsisCurrencyTypes).</summary>
    public enum CurrencyType
    {
        TL = 0,
        USD = 1,
        EUR = 2,
        GBP = 3
    }
}
