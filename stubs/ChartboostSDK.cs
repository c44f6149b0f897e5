// Stand-in for the Chartboost ad service (ChartboostSDK): each call prints one line.
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        readonly string name;

        CBLocation(string name) { this.name = name; }

        public override string ToString() { return name; }
    }

    public class Chartboost
    {
        /// <summary>
        /// Only logs, where Chartboost's SDK downloads and caches an ad.
        /// </summary>
        public static void cacheInterstitial(CBLocation location) { Debug.Log("Chartboost interstitial cached: " + location); }

        public static void showInterstitial(CBLocation location) { Debug.Log("Chartboost interstitial shown: " + location); }
    }
}
