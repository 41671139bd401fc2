/*
 * Shows each circuit's saved best time and position, then loads the chosen circuit scene
 * asynchronously. isLoading is set on the first circuit press and blocks Back, Escape and further
 * circuit presses while the load runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectCircuitController : MonoBehaviour {
    public Text txtMoney, txtBestTime1, txtPosition1, txtBestTime2, txtPosition2, txtBestTime3, txtPosition3;
    public GameObject goLoading, goRuedaLoading;

    private bool isLoading = false;
    // Use this for initialization
    void Start () {
        txtMoney.text = PlayerPrefs.GetInt("Money", 0) + "$";
        goLoading.SetActive(false);
        isLoading = false;
        loadCircuitsStats();
    }
	
	// Update is called once per frame
	void Update () {
        // Leaving is refused while a circuit loads. The loading wheel below turns every frame at
        // 10000 degrees per second of frame time, whether or not its panel is shown.
        if (Input.GetKeyUp(KeyCode.Escape) && (!isLoading))
        {
            //Si no estoy cargando uno de los circuitos vuelvo atras
            UnityManager.GetActiveUnityManager.LoadSceneMute("MenuPrincipal");
        }
        //Si se carga gira la rueda
        goRuedaLoading.transform.Rotate(new Vector3(0, 0, Time.deltaTime * 10000));
    }

    public void pulsoBack()
    {
        if (!isLoading)
        {
            UnityManager.GetActiveUnityManager.LoadSceneMute("MenuPrincipal");
        }
    }

    public void pulsoCircuito(int circuito)
    {
        if (!isLoading)
        {
            goLoading.SetActive(true);
            isLoading = true;
            // Set before the load so that the race scene, and its restart, use this circuit
            // number. Numbers outside 1 to 3 mark loading but load no scene.
            GlobalVars.gameCircuit = circuito;
            switch (circuito)
            {
                case 1: SceneManager.LoadSceneAsync("Circuito_1"); break;
                case 2: SceneManager.LoadSceneAsync("Circuito_2"); break;
                case 3: SceneManager.LoadSceneAsync("Circuito_3"); break;
            }
        }
    }

    void loadCircuitsStats()
    {
        // The keys and defaults match what CircuitController writes at the finish: "MM:SS" times
        // and positions as text, with "--:--" and "-" when that circuit has no finished race.
        txtBestTime1.text = PlayerPrefs.GetString("C1_BestTime","--:--");
        txtPosition1.text = PlayerPrefs.GetString("C1_BestPosition", "-");
        txtBestTime2.text = PlayerPrefs.GetString("C2_BestTime", "--:--");
        txtPosition2.text = PlayerPrefs.GetString("C2_BestPosition", "-");
        txtBestTime3.text = PlayerPrefs.GetString("C3_BestTime", "--:--");
        txtPosition3.text = PlayerPrefs.GetString("C3_BestPosition", "-");
    }
}
