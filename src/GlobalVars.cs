using UnityEngine;

/// <summary>
/// Static state shared between scenes; it survives scene loads and is reset by the main menu and by
/// restart.
/// </summary>
public class GlobalVars : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    //Manejes comunes
    public static bool canRide;
    public static bool checkPointActivated;
    /// <summary>
    /// FINISH and GAME_OVER are set by checkpoint triggers and read every frame by
    /// CircuitController.
    /// </summary>
    public static bool FINISH;
    public static bool GAME_OVER;
    public static bool tieneSonido=true;
    public static bool tieneVibracion=true;
    public static int gameCircuit = 1;
    public static int playerBike;       //Controle la decision que se ha tomado en el menu principal, a su vez, el control de las bicicletas que hay

    //Maneja de control
    public static int lastCheckPoint;
    public static int playerPosition=1; //Control de IAs
}
