// Stand-in of the Gley mobile-ads plug-in (not the plug-in itself): the provider interface that
// Advertisements asks, and the types its methods take.
using System.Collections.Generic;
using UnityEngine.Events;

namespace GleyMobileAds
{
    public interface ICustomAds
    {
        void InitializeAds(GDPRConsent consent, List<PlatformSettings> platformSettings);
        bool IsInterstitialAvailable();
        void ShowInterstitial(UnityAction InterstitialClosed = null);
        bool IsRewardVideoAvailable();
        void ShowRewardVideo(UnityAction<bool, string> CompleteMethod);
    }

    public enum GDPRConsent
    {
    }

    public class PlatformSettings
    {
    }

    public enum BannerPosition
    {
    }

    public enum BannerType
    {
    }

    /// <summary>
    /// Writes the plug-in's debug text to standard output instead of the screen.
    /// </summary>
    public static class ScreenWriter
    {
        public static void Write(object message)
        {
            System.Console.WriteLine(message);
        }
    }
}
