/*
 * Maps the plug-in's currency numbers 0 to 3 to currency codes; a number outside that range is not
 * a key.
 */
using System.Collections.Generic;

namespace eLogoBanking.Common.Utility
{
    public static class Constant
    {
        /// <summary>The plug-in's currency numbers and codes (0 = TL).</summary>
        public static Dictionary<int, string> NetsisCurrencyTypes { get; } = new Dictionary<int, string>
        {
            { 0, "TL" },
            { 1, "USD" },
            { 2, "EUR" },
            { 3, "GBP" }
        };
    }
}
