// Stand-in for Unity's UnityEngine.Analytics (engine not available here): transactions are printed and always accepted.
using System;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    public static class Analytics
    {
        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            Console.WriteLine("Analytics.Transaction: " + productId + " " + amount + " " + currency + " -> " + AnalyticsResult.Ok);
            return AnalyticsResult.Ok;
        }
    }
}
