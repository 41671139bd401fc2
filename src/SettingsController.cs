/*
 * Shows and toggles the sound and vibration settings, which CircuitController reads before playing
 * audio and before vibrating at the race start. Each toggle flips a static flag in GlobalVars, and
 * checkConfig then redraws both icons from the flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour
{
    public Image imgSound, imgVibration;
    public Sprite spSoundOn, spSoundOff, spVibrationOn, spVibrationOff;

    // Use this for initialization
    void Start()
    {
        checkConfig();
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            UnityManager.GetActiveUnityManager.LoadSceneMute("MenuPrincipal");
        }
    }

    public void pulsoBack()
    {
        UnityManager.GetActiveUnityManager.LoadSceneMute("MenuPrincipal");
    }

    /// <summary>
    /// The flags live only in static fields that start true. Nothing here saves them, so a change
    /// lasts for the running session.
    /// </summary>
    public void pulsoSound()
    {
        if (GlobalVars.tieneSonido)
        {
            GlobalVars.tieneSonido = false;
        }
        else
        {
            GlobalVars.tieneSonido = true;
        }
        checkConfig();
    }

    public void pulsoVibration()
    {
        if (GlobalVars.tieneVibracion)
        {
            GlobalVars.tieneVibracion = false;
        }
        else
        {
            GlobalVars.tieneVibracion = true;
        }
        checkConfig();
    }

    /// <summary>
    /// Called from Start and after each toggle, so the icons match the flags after every change.
    /// </summary>
    void checkConfig()
    {
        if (GlobalVars.tieneSonido)
        {
            imgSound.sprite = spSoundOn;
        }
        else
        {
            imgSound.sprite = spSoundOff;
        }

        if (GlobalVars.tieneVibracion)
        {
            imgVibration.sprite = spVibrationOn;
        }
        else
        {
            imgVibration.sprite = spVibrationOff;
        }
    }
}
