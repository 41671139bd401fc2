// Stand-ins for the phone plug-ins: the AdMob rewarded video (ads are not rebuilt, so no network
// ever loads a video), the Android native functions and the vibration. They print what a phone
// would show or do.
using System.Net.NetworkInformation;
using UnityEngine;

public class AdMobVideoRewardScript : MonoBehaviour
{
    public interface IAdMobVideoRewardListener
    {
        void OnAdReceiveReward();
        void OnAdCloseReward();
        void onErrorReward(string err);
    }

    public IAdMobVideoRewardListener Listener;
    private bool videoLoaded;

    /// <summary>
    /// Only a test's own call loads a video.
    /// </summary>
    public void LoadVideo()
    {
        videoLoaded = true;
    }

    public bool isVideoLoaded()
    {
        return videoLoaded;
    }

    /// <summary>
    /// Plays the loaded video to its end: the reward, then the close.
    /// </summary>
    public void ShowAd()
    {
        if (!videoLoaded)
        {
            Listener.onErrorReward("No video loaded");
            return;
        }
        videoLoaded = false;
        Debug.Log("Rewarded video shown");
        Listener.OnAdReceiveReward();
        Listener.OnAdCloseReward();
    }
}

public static class AndroidNativeFunctions
{
    /// <summary>
    /// Set by the example or a test; while null, the answer is whether a network interface is up.
    /// </summary>
    public static bool? connected;

    public static bool isConnectInternet()
    {
        return connected ?? NetworkInterface.GetIsNetworkAvailable();
    }

    public static void ShowToast(string text)
    {
        Debug.Log("Toast: " + text);
    }
}

public static class Vibration
{
    public static void Vibrate(long milliseconds)
    {
        Debug.Log("Vibration: " + milliseconds + " ms");
    }
}
