using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Main menu. Its Start resets all race state so that every new game begins at bike 0, circuit 1,
/// checkpoint 0 and place 1.
/// </summary>
public class MenuPrincipalController : MonoBehaviour
{
    // Use this for initialization
    void Start() {
        //Le indico que no puede pedalear
        GlobalVars.canRide = false;
        //Le indico que el checkPoint no esta activado
        GlobalVars.checkPointActivated = false;
        // Both flags must be false before a circuit loads, or its Update would show a result popup
        // straight away.
        GlobalVars.FINISH = false;
        GlobalVars.GAME_OVER = false;
        //Le indico la bici por defecto
        GlobalVars.playerBike = 0;
        //Le indico el circuito por defecto
        GlobalVars.gameCircuit = 1;
        //Le indico en qué checkPoint empieza
        GlobalVars.lastCheckPoint = 0;
        //Le indico en que posicion álcanza el finish
        GlobalVars.playerPosition = 1;
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            UnityManager.GetActiveUnityManager.LoadSceneMute("Inicio");
        }
    }

    public void pulsoNewGame()
    {
        SceneManager.LoadScene("SelectBike");
    }

    public void pulsoSettings()
    {
        SceneManager.LoadScene("Settings");
    }

    public void pulsoControls()
    {
        SceneManager.LoadScene("Controls");
    }
}
