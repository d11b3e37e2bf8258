// Stand-in for the Chartboost ad service, which is not rebuilt: it never has an ad, so showing one
// fails to load, told to the handlers present at that moment.
using System;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation GameOver = new CBLocation("Game Over");
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() => name;
    }

    public enum CBImpressionError { NoAdFound }

    public static class Chartboost
    {
        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

        public static void showInterstitial(CBLocation location)
        {
            didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
        }
    }
}
