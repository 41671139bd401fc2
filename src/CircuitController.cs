/*
 * Runs one race scene. A coroutine steps through a countdown of lights, one second per step, and
 * then enables the AI riders, the touch controls and the race clock. Each frame, Update polls the
 * static flags in GlobalVars that the checkpoint triggers set. It re-enables the next checkpoint
 * after one is cleared, and it shows an end panel once FINISH or GAME_OVER turns true. On finish
 * it pays a prize by position and stores money, best time and best position in PlayerPrefs under
 * keys built from the circuit number. Pause and both end states stop play through Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CircuitController : MonoBehaviour {
    /// <summary>
    /// Cycled by pulsoCamera. After each press exactly one entry is active, and the index starts at
    /// 0.
    /// </summary>
    public GameObject[] cameras;
    /// <summary>
    /// Indexed by GlobalVars.lastCheckPoint, and only that entry is kept active.
    /// </summary>
    public GameObject[] checkPointList;
    /// <summary>
    /// bikeBodys and bikeRadiusMaterialList are both indexed by GlobalVars.playerBike, so each
    /// needs an entry for every selectable bike.
    /// </summary>
    public GameObject[] bikeBodys;
    public Material[] bikeRadiusMaterialList;
    /// <summary>
    /// Index 0 is used when not turning, 1 while the left button is held and 2 while the right one
    /// is held.
    /// </summary>
    public RuntimeAnimatorController[] bikeAnimatorsControlerList;
    public GameObject canvasAcelerador, canvasIzquierda, canvasDerecha, ciclistaPlayer;
    public GameObject IA_Control_1, IA_Control_2;
    public Text txtTime, txtMoney, txtPositionFinal, txtTiempoFinal, txtRecompensa;
    public Image imgSemaforo;
    public Sprite spSemaforo1, spSemaforo2, spSemaforo3;
    public GameObject Paused,Success,GameOver,Loading,goRuedaLoading;
    public AudioSource musicaFondo, musicaSemaforo;
    public AudioClip aplausosInicio, aplausosFinal, abucheosFinal, semaforo1, semaforo2,raceMusic;

    /// <summary>
    /// veoEmergente marks an open popup. Escape resumes play only when it and the pause panel are
    /// both up.
    /// </summary>
    private bool veoEmergente = false, raceStarted=false, isLoading=false;
    private int selectedCamera;
    /// <summary>
    /// These hold the values last shown on the clock, and the finish code reuses them for the saved
    /// best time.
    /// </summary>
    private int minutes, seconds;
    /// <summary>
    /// Time.time at the moment the countdown released the race. The clock is measured from it.
    /// </summary>
    private float startTime;

    // Use this for initialization
    void Start () {
        //Inicializamos gameobjects
        Time.timeScale = 1f;
        // timeScale, set just above, persists across scene loads, and the pause and end paths
        // leave it at 0. All panels start hidden because Update opens the end panels only while
        // they are inactive.
        Paused.SetActive(false);
        Success.SetActive(false);
        GameOver.SetActive(false);
        Loading.SetActive(false);
        // activoCheckPoint enables checkpoint lastCheckPoint, which is 0 after the menu or a
        // restart, and sets checkPointActivated.
        pintoBicicleto();
        activoCheckPoint();
        // The AI riders stay still until ChangeSemaphore reaches step 4.
        IA_Control_1.GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl>().enabled = false;
        IA_Control_2.GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl>().enabled = false;
        imgSemaforo.enabled = false;

        //Music
        if (GlobalVars.tieneSonido)
        {
            // The starting clip plays once. Step 4 of the countdown swaps in the looping race
            // music.
            musicaFondo.clip = aplausosInicio;
            musicaFondo.loop = false;
            musicaFondo.Play();
        }

        //Hago no visible la animacion pedaleo hasya que empieze la carrera
        ciclistaPlayer.transform.GetChild(0).gameObject.GetComponent<Animator>().enabled = false;
        IA_Control_1.transform.GetChild(0).gameObject.GetComponent<Animator>().enabled = false;
        IA_Control_2.transform.GetChild(0).gameObject.GetComponent<Animator>().enabled = false;
        //Inhabilito botones de acelerar y frenar
        canvasAcelerador.GetComponent<UnityStandardAssets.CrossPlatformInput.AxisTouchButton>().enabled = false;
        canvasIzquierda.GetComponent<UnityStandardAssets.CrossPlatformInput.AxisTouchButton>().enabled = false;
        canvasDerecha.GetComponent<UnityStandardAssets.CrossPlatformInput.AxisTouchButton>().enabled = false;

        //Inicializo animacion
        ciclistaPlayer.transform.GetChild(0).gameObject.GetComponent<Animator>().runtimeAnimatorController = bikeAnimatorsControlerList[0];
        // The animator stays off until Update sees a speed of at least 1.
        ciclistaPlayer.transform.GetChild(0).gameObject.GetComponent<Animator>().enabled = false;

        //La carrera aun no ha empezado
        raceStarted = false;

        //Imprimo dinero guardado
        txtMoney.text = PlayerPrefs.GetInt("Money", 0) + "$";

        //Comienzo el semaforo
        StartCoroutine(ChangeSemaphore(0));
    }
	
	// Update is called once per frame
	void Update () {
        // Mirrors pulsoResume, but only while the pause panel is open, so Escape cannot dismiss
        // the end panels.
        if ((Input.GetKeyUp(KeyCode.Escape)) && (veoEmergente) && (Paused.activeSelf==true))
        {
            Time.timeScale = 1f;
            veoEmergente = false;
            Paused.SetActive(false);
            if (raceStarted == true)
            {
                musicaFondo.Play();
                // Once the race is running, the light sound stays paused. Before the start it
                // resumes so the countdown audio carries on.
                musicaSemaforo.Pause();
            }
            else
            {
                musicaFondo.Play();
                musicaSemaforo.Play();
            }
        }

        //Imprimo el crono
        if (raceStarted)
        {
            // Time.time is scaled time, so it does not advance while timeScale is 0 and paused
            // time is not counted. Example: t = 75.4 gives 1 minute and 15 seconds, shown as
            // "01:15". From 100 minutes on, the minutes take three digits.
            float t = Time.time - startTime;
            minutes = ((int)t) / 60;
            seconds = ((int)t) % 60;
            string m = string.Empty, s = string.Empty;
            if (minutes < 10)
            {   //Si minutes es menor que 10, pongo un cero delante
                m = "0" + minutes.ToString();
            }
            else
            {
                m = minutes.ToString();
            }
            if (seconds < 10)
            {   //Si seconds es menor que 10, pongo un cero delante
                s = "0" + seconds.ToString();
            }
            else
            {
                s = seconds.ToString();
            }
            txtTime.text = m + ":" + s;
        }

        //Si se carga gira la rueda
        if (isLoading)
        {
            // Turns the loading wheel at 10000 degrees per second of frame time while isLoading is
            // set.
            goRuedaLoading.transform.Rotate(new Vector3(0, 0, Time.deltaTime * 10000));
        }
        
        //Si Bicileta va recta entonces muestro animacion pedaleo sino hago invisible
        if(ciclistaPlayer.GetComponent<UnityStandardAssets.Vehicles.Car.CarController>().CurrentSpeed >= 1f)
        {
            // This runs every frame, so the animator follows speed: on at 1 or more and off below
            // that.
            ciclistaPlayer.transform.GetChild(0).gameObject.GetComponent<Animator>().enabled = true;
        }
        else
        {
            ciclistaPlayer.transform.GetChild(0).gameObject.GetComponent<Animator>().enabled = false;
        }
        
        //Miramos si cogemos el checkPoint, si es ASI activamos el siguiente
        if (GlobalVars.checkPointActivated == false)
        {
            // CheckPointController clears the flag after bumping lastCheckPoint. Re-running
            // activoCheckPoint shows the next checkpoint and sets the flag again, so this runs
            // once per checkpoint cleared.
            activoCheckPoint();
        }

        //Game says --> Has ganado
        if(GlobalVars.FINISH == true)
        {
            // Update keeps running when timeScale is 0, so the panel being active is the guard
            // that makes the payout and the saves happen once per finish.
            if (GameOver.activeSelf == false)
            {
                Time.timeScale = 0f;
                GameOver.SetActive(true);
                veoEmergente = true;
                txtTiempoFinal.text = txtTime.text;
                // Integer division by the finishing position: 1st earns 600, 2nd 300 and 3rd 200.
                // playerPosition starts at 1, and each AI rider that reaches the finish trigger
                // first raises it.
                int premio = 600 / GlobalVars.playerPosition;
                txtRecompensa.text = premio + "$";
                PlayerPrefs.SetInt("Money", (PlayerPrefs.GetInt("Money", 0) + premio));
                PlayerPrefs.Save();
                txtMoney.text = PlayerPrefs.GetInt("Money", 0) + "$";
                txtPositionFinal.text = GlobalVars.playerPosition + "";

                //Grabo mejor resultado del circuito
                int bestTime = PlayerPrefs.GetInt("C" + GlobalVars.gameCircuit + "_BestTimeInSeconds", -1);
                int currentTime = (minutes * 60) + seconds;
                if ((bestTime == -1) || (bestTime > currentTime))
                {
                    PlayerPrefs.SetInt("C" + GlobalVars.gameCircuit + "_BestTimeInSeconds", currentTime);
                    PlayerPrefs.Save();
                    string m_temp = string.Empty, s_temp = string.Empty;
                    if (minutes < 10)
                    {   //Si minutes es menor que 10, pongo un cero delante
                        m_temp = "0" + minutes.ToString();
                    }
                    else
                    {
                        m_temp = minutes.ToString();
                    }
                    if (seconds < 10)
                    {   //Si seconds es menor que 10, pongo un cero delante
                        s_temp = "0" + seconds.ToString();
                    }
                    else
                    {
                        s_temp = seconds.ToString();
                    }
                    PlayerPrefs.SetString("C" + GlobalVars.gameCircuit + "_BestTime", m_temp + ":" + s_temp);
                    PlayerPrefs.Save();
                }

                //Grabo mejor posicion del circuirt
                if (PlayerPrefs.GetString("C" + GlobalVars.gameCircuit + "_BestPosition", "-").Equals("-"))
                {
                    PlayerPrefs.SetString("C" + GlobalVars.gameCircuit + "_BestPosition", GlobalVars.playerPosition + "");
                    PlayerPrefs.Save();
                }
                else
                {
                    if (GlobalVars.playerPosition < int.Parse(PlayerPrefs.GetString("C" + GlobalVars.gameCircuit + "_BestPosition", "-")))
                    {
                        PlayerPrefs.SetString("C" + GlobalVars.gameCircuit + "_BestPosition", GlobalVars.playerPosition + "");
                        PlayerPrefs.Save();
                    }
                }
            }
        }

        //Game says --> Has perdido
        if (GlobalVars.GAME_OVER == true)
        {
            // The same once-only guard as the finish block, this time using the Success panel.
            if (Success.activeSelf == false)
            {
                Time.timeScale = 0f;
                Success.SetActive(true);
                veoEmergente = true;
            }
        }
    }

    /// <summary>
    /// With three cameras, presses go 1, 2, 0. All cameras are switched off first so that only the
    /// selected one stays active.
    /// </summary>
    public void pulsoCamera()
    {
        //Muevo la camara
        selectedCamera++;
        if(selectedCamera >= cameras.Length)
        {
            selectedCamera = 0;
        }
        for (int i = 0; i < cameras.Length; i++)
        {
            cameras[i].SetActive(false);
        }
        cameras[selectedCamera].SetActive(true);
    }

    /// <summary>
    /// Freezes scaled time and both audio sources. Update's Escape check or pulsoResume undoes
    /// this.
    /// </summary>
    public void pulsoPause()
    {
        Paused.SetActive(true);
        veoEmergente = true;
        Time.timeScale = 0f;
        musicaFondo.Pause();
        musicaSemaforo.Pause();
    }

    /// <summary>
    /// Resumes play. The light sound resumes only if the countdown has not yet finished.
    /// </summary>
    public void pulsoResume()
    {
        Time.timeScale = 1f;
        veoEmergente = false;
        Paused.SetActive(false);
        if (raceStarted == true)
        {
            musicaFondo.Play();
            musicaSemaforo.Pause();
        }
        else
        {
            musicaFondo.Play();
            musicaSemaforo.Play();
        }
    }

    /// <summary>
    /// Resets the race flags the way MenuPrincipalController does but keeps playerBike and
    /// gameCircuit, so the same circuit reloads with the same bike. A circuit number outside 1 to 3
    /// loads nothing and leaves the loading panel shown.
    /// </summary>
    public void pulsoRestart()
    {
        Loading.SetActive(true);
        //Le indico que no puede pedalear
        GlobalVars.canRide = false;
        //Le indico que el checkPoint no esta activado
        GlobalVars.checkPointActivated = false;
        GlobalVars.FINISH = false;
        GlobalVars.GAME_OVER = false;
        //Le indico en qué checkPoint empieza
        GlobalVars.lastCheckPoint = 0;
        //Le indico en que posicion álcanza el finish
        GlobalVars.playerPosition = 1;

        switch (GlobalVars.gameCircuit)
        {
            case 1: SceneManager.LoadSceneAsync("Circuito_1"); break;
            case 2: SceneManager.LoadSceneAsync("Circuito_2"); break;
            case 3: SceneManager.LoadSceneAsync("Circuito_3"); break;
        }
    }

    public void pulsoExit()
    {
        SceneManager.LoadScene("MenuPrincipal");
    }

    /// <summary>
    /// Ignored before the countdown ends. Update sets the animator from speed every frame, so this
    /// state holds only until the next frame.
    /// </summary>
    public void pulsoPedalear(bool isPedal)
    {
        if (raceStarted)
        {
            if (isPedal)
            {
                ciclistaPlayer.transform.GetChild(0).gameObject.GetComponent<Animator>().enabled = true;
            }
            else
            {
                ciclistaPlayer.transform.GetChild(0).gameObject.GetComponent<Animator>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Swaps the player's animator to controller 1 while the button is held and back to 0 on
    /// release. pulsoGiroDerecha does the same with controller 2.
    /// </summary>
    public void pulsoGiroIzquierda(bool isSpinning)
    {
        if (isSpinning)
        {
            ciclistaPlayer.transform.GetChild(0).gameObject.GetComponent<Animator>().runtimeAnimatorController = bikeAnimatorsControlerList[1];
        }
        else
        {
            ciclistaPlayer.transform.GetChild(0).gameObject.GetComponent<Animator>().runtimeAnimatorController = bikeAnimatorsControlerList[0];
        }
    }

    public void pulsoGiroDerecha(bool isSpinning)
    {
        if (isSpinning)
        {
            ciclistaPlayer.transform.GetChild(0).gameObject.GetComponent<Animator>().runtimeAnimatorController = bikeAnimatorsControlerList[2];
        }
        else
        {
            ciclistaPlayer.transform.GetChild(0).gameObject.GetComponent<Animator>().runtimeAnimatorController = bikeAnimatorsControlerList[0];
        }
    }

    //Metodos utilidades
    void pintoBicicleto()
    {
        // Shows only the body at playerBike, then puts that bike's entry of bikeRadiusMaterialList
        // into material slot 2 of both wheel renderers, found by child path from ciclistaPlayer.
        for (int i = 0; i < bikeBodys.Length; i++)
        {
            bikeBodys[i].SetActive(false);
        }
        //Pinto la bici
        bikeBodys[GlobalVars.playerBike].SetActive(true);

        //Pinto los radios de las ruedas
        //----------------------------------------
        Material[] firstWheelMaterials = ciclistaPlayer.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<Renderer>().materials;
        // Renderer.materials returns a copy of the array, so the edited array must be assigned
        // back before the change shows. Each wheel renderer needs at least three material slots.
        firstWheelMaterials[2] = bikeRadiusMaterialList[GlobalVars.playerBike];
        ciclistaPlayer.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<Renderer>().materials = firstWheelMaterials;
        //----------------------------------------
        Material[] secondWheelMaterials = ciclistaPlayer.transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).GetComponent<Renderer>().materials;
        secondWheelMaterials[2] = bikeRadiusMaterialList[GlobalVars.playerBike];
        ciclistaPlayer.transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).GetComponent<Renderer>().materials = secondWheelMaterials;
    }
    /// <summary>
    /// Enables only checkPointList[lastCheckPoint], so once lastCheckPoint passes the last index
    /// every checkpoint is off. The flag is set on the loop's final pass, so with an empty list it
    /// stays false and Update calls this again every frame.
    /// </summary>
    void activoCheckPoint()
    {
        //Desactivo todos los checkPoints y habilito el que me interesa
        for (int i = 0; i < checkPointList.Length; i++)
        {
            if (i == GlobalVars.lastCheckPoint)
            {
                checkPointList[i].SetActive(true);
            }
            else
            {
                checkPointList[i].SetActive(false);
            }

            //Compruebo cuando ultimo CheckPoint, lo pongo achivado para que los Ias no se alteren
            if (i == (checkPointList.Length - 1))
            {
                GlobalVars.checkPointActivated = true;
            }
        }
    }

    /// <summary>
    /// Each call waits one second, acts for its step and starts the next with count + 1. Step 0
    /// only waits, steps 1 to 3 show the three light sprites with the same sound, and step 4 starts
    /// the race about five seconds after Start. WaitForSeconds uses scaled time, so pausing holds
    /// the countdown.
    /// </summary>
    IEnumerator ChangeSemaphore(int count)
    {
        yield return new WaitForSeconds(1.00f);
        switch (count)
        {
            case 0: StartCoroutine(ChangeSemaphore(1)); break;
            case 1: imgSemaforo.enabled = true; imgSemaforo.sprite = spSemaforo1;
                if (GlobalVars.tieneSonido)
                {
                    musicaSemaforo.clip = semaforo1;
                    musicaSemaforo.Play();
                }
                StartCoroutine(ChangeSemaphore(2)); break;
            case 2: imgSemaforo.enabled = true; imgSemaforo.sprite = spSemaforo2;
                if (GlobalVars.tieneSonido)
                {
                    musicaSemaforo.clip = semaforo1;
                    musicaSemaforo.Play();
                }
                StartCoroutine(ChangeSemaphore(3)); break;
            case 3: imgSemaforo.enabled = true; imgSemaforo.sprite = spSemaforo3;
                if (GlobalVars.tieneSonido)
                {
                    musicaSemaforo.clip = semaforo1;
                    musicaSemaforo.Play();
                }
                StartCoroutine(ChangeSemaphore(4)); break;

            case 4: if (GlobalVars.tieneSonido)
                {
                    musicaSemaforo.clip = semaforo2;
                    musicaSemaforo.Play();

                    musicaFondo.clip = raceMusic;
                    musicaFondo.loop = true;
                    musicaFondo.Play();
                }

                // The clock starts from this moment, and only now are the touch buttons and AI
                // riders enabled.
                startTime = Time.time;
                raceStarted = true;

                //Hacemos visibles todos los botones
                canvasAcelerador.GetComponent<UnityStandardAssets.CrossPlatformInput.AxisTouchButton>().enabled = true;
                canvasIzquierda.GetComponent<UnityStandardAssets.CrossPlatformInput.AxisTouchButton>().enabled = true;
                canvasDerecha.GetComponent<UnityStandardAssets.CrossPlatformInput.AxisTouchButton>().enabled = true;

                if (GlobalVars.tieneVibracion)
                {
                    Vibration.Vibrate(750);
                }

                IA_Control_1.transform.GetChild(0).gameObject.GetComponent<Animator>().enabled = true;
                IA_Control_2.transform.GetChild(0).gameObject.GetComponent<Animator>().enabled = true;
                IA_Control_1.GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl>().enabled = true;
                IA_Control_2.GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl>().enabled = true;
                imgSemaforo.enabled = false;
                break;
        }
    }
}
