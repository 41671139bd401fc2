/*
 * Lets the player page through six bikes, pick an unlocked one for the race, or unlock one with
 * saved money or an ad reward. The position wraps from 0 to 5, and loadBike shows that bike's
 * sprite and its lock state read from PlayerPrefs. veoEmergente marks an open popup and blocks the
 * paging, back, OK and unlock buttons until a popup handler clears it. The class registers itself
 * as the ad script's listener so the reward callbacks can add money.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectBikeController :MonoBehaviour, AdMobVideoRewardScript.IAdMobVideoRewardListener
{
    public Text txtMoney;
    public GameObject goUnlockBike, goNotEnoughMoney, goVideoReward, goBikeLock, goBtnOk;
    public Image imgBici;
    public Sprite spBike1, spBike2, spBike3, spBike4, spBike5, spBike6;

    private int position;
    /// <summary>
    /// onReward gates doReward, so money is added only after a reward has been earned.
    /// </summary>
    private bool veoEmergente=false, onReward=false;


    // Use this for initialization
    void Start () {
        goUnlockBike.SetActive(false);
        goNotEnoughMoney.SetActive(false);
        goVideoReward.SetActive(false);
        veoEmergente = false;
        txtMoney.text=PlayerPrefs.GetInt("Money", 0)+"$";
        loadBike();

        // Set only when no listener exists, so a listener that is already there is left in place.
        if (GameObject.Find("AdMobVideoReward").GetComponent<AdMobVideoRewardScript>().Listener == null)
        {
            GameObject.Find("AdMobVideoReward").GetComponent<AdMobVideoRewardScript>().Listener = this;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            // With a popup open, Escape closes all popups instead of leaving the scene.
            if (!veoEmergente)
            {
                UnityManager.GetActiveUnityManager.LoadSceneMute("MenuPrincipal");
            }
            else
            {
                veoEmergente = false;
                goUnlockBike.SetActive(false);
                goNotEnoughMoney.SetActive(false);
                goVideoReward.SetActive(false);
            }
        }
    }

    public void pulsoBack()
    {
        if (!veoEmergente)
        {
            UnityManager.GetActiveUnityManager.LoadSceneMute("MenuPrincipal");
        }
    }

    public void pulsoFlechaDerecha()
    {
        if (!veoEmergente)
        {
            position++;
            if (position >= 6)
            {
                position = 0;
            }
            loadBike();
        }
    }

    public void pulsoFlechaIzquierda()
    {
        if (!veoEmergente)
        {
            position--;
            if (position < 0)
            {
                position = 5;
            }
            loadBike();
        }
    }

    public void pulsoOk()
    {
        if (!veoEmergente)
        {
            // Saved as the index CircuitController uses for bikeBodys and bikeRadiusMaterialList.
            GlobalVars.playerBike = position;
            SceneManager.LoadScene("SelectCircuit");
        }
    }

    public void pulsoUnlockBike()
    {
        if (!veoEmergente)
        {
            veoEmergente = true;
            goUnlockBike.SetActive(true);
        }
    }

    public void pulsoYesUnlock()
    {
        // Unlocking costs 1000. The money is deducted and "Bike_N_Lock" is set to 1, where N is
        // position + 1, so position 2 writes "Bike_3_Lock". When money is short, the unlock panel
        // gives way to the video offer if online or to the not-enough-money panel, and
        // veoEmergente stays true until that panel's button clears it.
        if (PlayerPrefs.GetInt("Money", 0) >= 1000)
        {
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money", 0) - 1000);
            PlayerPrefs.Save();
            PlayerPrefs.SetInt("Bike_" + (position+1) + "_Lock", 1);
            PlayerPrefs.Save();
            txtMoney.text = PlayerPrefs.GetInt("Money", 0) + "$";
            veoEmergente = false;
            goUnlockBike.SetActive(false);
            loadBike();
        }
        else
        {
            goUnlockBike.SetActive(false);
            if (AndroidNativeFunctions.isConnectInternet())
            {
                goVideoReward.SetActive(true);
            }
            else
            {
                goNotEnoughMoney.SetActive(true);
            }
        }
    }

    public void pulsoNoUnlock()
    {
        veoEmergente = false;
        goUnlockBike.SetActive(false);
    }

    public void pulsoOkNoMoney()
    {
        veoEmergente = false;
        goNotEnoughMoney.SetActive(false);
    }

    public void pulsoVerVideo()
    {
        veoEmergente = false;
        goVideoReward.SetActive(false);
        if (AndroidNativeFunctions.isConnectInternet())
        {
            // A loaded ad pays through OnAdReceiveReward. When none is loaded, ForcePub is called
            // and the 150 is paid at once.
            if (GameObject.Find("AdMobVideoReward").GetComponent<AdMobVideoRewardScript>().isVideoLoaded())
            {
                GameObject.Find("AdMobVideoReward").GetComponent<AdMobVideoRewardScript>().ShowAd();
            }
            else
            {
                UnityManager.GetActiveUnityManager.ForcePub();
                onReward = true;
                doReward();
            }
        }
        else
        {
            AndroidNativeFunctions.ShowToast("You need internet connection");
        }
    }

    public void pulsoCancelVideo()
    {
        veoEmergente = false;
        goVideoReward.SetActive(false);
    }

    private void loadBike()
    {
        switch (position)
        {
            case 0: imgBici.sprite = spBike1; break;
            case 1: imgBici.sprite = spBike2; break;
            case 2: imgBici.sprite = spBike3; break;
            case 3: imgBici.sprite = spBike4; break;
            case 4: imgBici.sprite = spBike5; break;
            case 5: imgBici.sprite = spBike6; break;
        }
        // Bike 0 is usable without unlocking. Any other bike counts as locked until its saved key
        // is nonzero.
        if(position == 0)
        {
            goBikeLock.SetActive(false);
            goBtnOk.SetActive(true);
        }
        else
        {
            if (PlayerPrefs.GetInt("Bike_" + (position + 1) + "_Lock", 0) == 0)
            {
                goBikeLock.SetActive(true);
                goBtnOk.SetActive(false);
            }
            else
            {
                goBikeLock.SetActive(false);
                goBtnOk.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Adds 150 only when onReward is set and then clears it, so repeated calls pay once.
    /// </summary>
    public void doReward()
    {
        if (onReward)
        {
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money", 0) + 150);
            PlayerPrefs.Save();
            txtMoney.text = PlayerPrefs.GetInt("Money", 0) + " $";
            onReward = false;
        }
    }

    /* AdMobVideoRewardScript Implementation */
    public void OnAdReceiveReward()
    {  //Cuando acabe el anuncio le ofrezco 150$, ya que el usuario va hasta finish y se gana 600$
        onReward = true;
        doReward();
    }

    /// <summary>
    /// Clears onReward before calling doReward, so closing the ad adds no money.
    /// </summary>
    public void OnAdCloseReward()
    {  //Me informa de si ha salido al acabar el anuncio
        onReward = false;
        doReward();
    }

    public void onErrorReward(string err)
    {
        // Only logs the error text. Popups and money are unchanged.
        Debug.Log("ERA UN DOMINGO EN LA TARDE ECHANDO A LAS HORAS EXTRA -TIRORI TIRORI TIRORI- ==> " + err);
    }
}
