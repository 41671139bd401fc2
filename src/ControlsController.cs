using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Controls help screen; Escape and the back button both return to the main menu.
/// </summary>
public class ControlsController : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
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
}
