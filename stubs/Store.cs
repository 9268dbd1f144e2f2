// Stand-ins for the store's purchase bridge (billing) and the ads manager, which these machines cannot reach.
using System;

/// <summary>Billing stand-in. It answers unpaid: nothing is bought, unless a test sets Pays; then it reports the
/// bought index to the game through OnPurchased.</summary>
public static class YPurchaseBridge
{
    /// <summary>Only a test sets it.</summary>
    public static bool Pays;
    public static int Asked;
    public static Action<int> OnPurchased;

    public static void BuyNonConsumable(int index)
    {
        Asked++;
        if (Pays && OnPurchased != null) OnPurchased(index);
    }
}

/// <summary>Ads stand-in: shows nothing and counts the interstitials asked for.</summary>
public static class YManager
{
    public static int Interstitials;

    public static void InterstitialShow() => Interstitials++;
}
