// Stand-in of the Gley mobile-ads plug-in (not the plug-in itself): no ad network is contacted.
// Initialize creates the project's own provider, GleyMobileAds.CustomVungle, once and keeps it across
// scenes; every availability question and every show goes to the ICustomAds providers it holds.
using System.Collections.Generic;
using GleyMobileAds;
using UnityEngine;
using UnityEngine.Events;

public class Advertisements
{
    private static Advertisements instance;
    private readonly List<ICustomAds> providers = new List<ICustomAds>();
    private GameObject providersObject;

    public bool debug;

    public static Advertisements Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Advertisements();
            }
            return instance;
        }
    }

    public void Initialize()
    {
        if (providersObject != null)
        {
            return;
        }
        providersObject = new GameObject("CustomVungle");
        Object.DontDestroyOnLoad(providersObject);
        providers.Clear();
        providers.Add(providersObject.AddComponent<CustomVungle>());
        foreach (ICustomAds provider in providers)
        {
            provider.InitializeAds(default(GDPRConsent), new List<PlatformSettings>());
        }
    }

    public bool IsInterstitialAvailable()
    {
        return providers.Exists(provider => provider.IsInterstitialAvailable());
    }

    public void ShowInterstitial()
    {
        ICustomAds provider = providers.Find(p => p.IsInterstitialAvailable());
        if (provider != null)
        {
            provider.ShowInterstitial();
        }
    }

    public bool IsRewardVideoAvailable()
    {
        return providers.Exists(provider => provider.IsRewardVideoAvailable());
    }

    public void ShowRewardedVideo(UnityAction<bool, string> CompleteMethod)
    {
        ICustomAds provider = providers.Find(p => p.IsRewardVideoAvailable());
        if (provider != null)
        {
            provider.ShowRewardVideo(CompleteMethod);
        }
    }
}
