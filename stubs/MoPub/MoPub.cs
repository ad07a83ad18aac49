// Stand-in for the MoPub Unity SDK 5.x (global MoPubManager, MoPubAndroid, MoPub, MoPubBase): ads load and play at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoPubBase
{
    public enum AdPosition { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }
}

/// <summary>
/// Raises the SDK's events. Like the real manager, answers arrive as messages on the next frame:
/// a hidden object (kept across scene loads) delivers what the calls queued.
/// </summary>
public class MoPubManager : MonoBehaviour
{
    public static event Action<string> OnSdkInitializedEvent;
    public static event Action<string, float> OnAdLoadedEvent;
    public static event Action<string, string> OnAdFailedEvent;
    public static event Action<string> OnAdClickedEvent;
    public static event Action<string> OnAdExpandedEvent;
    public static event Action<string> OnAdCollapsedEvent;
    public static event Action<string> OnInterstitialLoadedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string> OnInterstitialShownEvent;
    public static event Action<string> OnInterstitialDismissedEvent;
    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
    public static event Action<string> OnRewardedVideoShownEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;

    private static MoPubManager instance;
    private static readonly List<Action> pending = new List<Action>();

    private static void Later(Action a)
    {
        if (instance == null)
        {
            pending.Clear(); // answers queued for a manager that an engine reset destroyed
            var go = new GameObject("MoPubManager");
            instance = go.AddComponent<MoPubManager>();
            DontDestroyOnLoad(go);
        }
        pending.Add(a);
    }

    private void Update()
    {
        var now = pending.ToArray();
        pending.Clear();
        foreach (var a in now) a();
    }

    internal static void SdkInitialized(string unit) => Later(() => { MoPubAndroid.IsSdkInitialized = true; OnSdkInitializedEvent?.Invoke(unit); });
    internal static void BannerLoaded(string unit, float height) => Later(() => OnAdLoadedEvent?.Invoke(unit, height));
    internal static void InterstitialLoaded(string unit) => Later(() => OnInterstitialLoadedEvent?.Invoke(unit));
    internal static void InterstitialFailed(string unit, string error) => Later(() => OnInterstitialFailedEvent?.Invoke(unit, error));
    internal static void InterstitialPlayed(string unit) => Later(() =>
    {
        OnInterstitialShownEvent?.Invoke(unit);
        OnInterstitialDismissedEvent?.Invoke(unit);
    });
    internal static void RewardedLoaded(string unit) => Later(() => OnRewardedVideoLoadedEvent?.Invoke(unit));
    internal static void RewardedFailedToPlay(string unit, string error) => Later(() => OnRewardedVideoFailedToPlayEvent?.Invoke(unit, error));
    internal static void RewardedPlayed(string unit) => Later(() =>
    {
        OnRewardedVideoShownEvent?.Invoke(unit);
        // The reward label "reward" and the amount 1 are fixed in this stub, while the real SDK
        // passes what the ad unit is set to grant.
        OnRewardedVideoReceivedRewardEvent?.Invoke(unit, "reward", 1f);
        OnRewardedVideoClosedEvent?.Invoke(unit);
    });
}

public class MoPubAndroid : MoPubBase
{
    private static readonly HashSet<string> loadedInterstitials = new HashSet<string>();
    private static readonly HashSet<string> loadedRewarded = new HashSet<string>();

    /// <summary>True once the init event has been raised.</summary>
    public static bool IsSdkInitialized { get; internal set; }

    private static void Print(string what) => Console.WriteLine("[MoPub] " + what);

    public static void InitializeSdk(string anyAdUnitId)
    {
        Print("InitializeSdk " + anyAdUnitId);
        MoPubManager.SdkInitialized(anyAdUnitId);
    }

    public static void LoadBannerPluginsForAdUnits(string[] units) => Print("LoadBannerPluginsForAdUnits " + string.Join(", ", units));
    public static void LoadInterstitialPluginsForAdUnits(string[] units) => Print("LoadInterstitialPluginsForAdUnits " + string.Join(", ", units));
    public static void LoadRewardedVideoPluginsForAdUnits(string[] units) => Print("LoadRewardedVideoPluginsForAdUnits " + string.Join(", ", units));

    /// <summary>The banner loads at once with a height of 50.</summary>
    public static void CreateBanner(string adUnitId, AdPosition position)
    {
        Print("CreateBanner " + adUnitId + " " + position);
        // Unlike MoPub, where a banner's height follows its ad size and a load can fail with no
        // fill, this stub always reports a load at the fixed height 50.
        MoPubManager.BannerLoaded(adUnitId, 50f);
    }

    public static void DestroyBanner(string adUnitId) => Print("DestroyBanner " + adUnitId);

    public static void RequestInterstitialAd(string adUnitId)
    {
        Print("RequestInterstitialAd " + adUnitId);
        loadedInterstitials.Add(adUnitId);
        // Every request succeeds here, with no network round trip or no-fill failure as in the
        // real SDK, and the loaded event arrives on the next frame through MoPubManager.
        MoPubManager.InterstitialLoaded(adUnitId);
    }

    /// <summary>Shown then dismissed; a unit that was not loaded fails.</summary>
    public static void ShowInterstitialAd(string adUnitId)
    {
        Print("ShowInterstitialAd " + adUnitId);
        if (loadedInterstitials.Remove(adUnitId)) MoPubManager.InterstitialPlayed(adUnitId);
        else MoPubManager.InterstitialFailed(adUnitId, "not loaded");
    }

    public static void RequestRewardedVideo(string adUnitId)
    {
        Print("RequestRewardedVideo " + adUnitId);
        loadedRewarded.Add(adUnitId);
        MoPubManager.RewardedLoaded(adUnitId);
    }

    public static bool HasRewardedVideo(string adUnitId) => loadedRewarded.Contains(adUnitId);

    /// <summary>Shown, rewarded, then closed; a unit that was not loaded fails to play.</summary>
    public static void ShowRewardedVideo(string adUnitId)
    {
        Print("ShowRewardedVideo " + adUnitId);
        if (loadedRewarded.Remove(adUnitId)) MoPubManager.RewardedPlayed(adUnitId);
        else MoPubManager.RewardedFailedToPlay(adUnitId, "not loaded");
    }

    public static class PartnerApi
    {
        /// <summary>
        /// Consent calls only print here, while the real PartnerApi changes the SDK's consent
        /// state.
        /// </summary>
        public static void GrantConsent() => Print("PartnerApi.GrantConsent");
        public static void RevokeConsent() => Print("PartnerApi.RevokeConsent");
    }
}

public class MoPub : MoPubAndroid
{
    public static string SdkName => "MoPub stand-in 5.x";
}
