using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Title screen; the start button opens the main menu.
/// </summary>
public class InicioController : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void pulsoStart()
    {
        SceneManager.LoadScene("MenuPrincipal");
    }
}
