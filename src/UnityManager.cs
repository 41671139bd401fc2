using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The one manager that lives through every scene; menus load scenes through it and it shows the
/// interstitial ad.
/// </summary>
public class UnityManager : MonoBehaviour {
    private static UnityManager activeUnityManager;

    public static UnityManager GetActiveUnityManager
    {
        get
        {
            if (activeUnityManager == null)
            {
                GameObject go = new GameObject("UnityManager");
                DontDestroyOnLoad(go);
                activeUnityManager = go.AddComponent<UnityManager>();
            }
            return activeUnityManager;
        }
    }

    public void LoadSceneMute(string scene)
    {
        SceneManager.LoadScene(scene);
    }

    public void ForcePub()
    {
        // Ads are not rebuilt: the interstitial is only announced.
        Debug.Log("Interstitial ad shown");
    }
}
