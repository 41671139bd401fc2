/*
 * Reacts to the player's trigger collisions with tagged colliders and records progress and
 * outcomes in GlobalVars, which CircuitController polls every frame.
 */
using UnityEngine;

public class CheckPointController : MonoBehaviour {
    //Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.Equals("CheckPoint"))
        {
            Debug.Log("Atravieso --> " + other.gameObject.name + " - CheckPoint");
            // Turns off the second child of the checkpoint's parent. The counter bump and flag
            // reset below make CircuitController's Update enable the next checkpoint on its next
            // frame.
            other.transform.parent.gameObject.transform.GetChild(1).gameObject.SetActive(false);
            GlobalVars.lastCheckPoint++;
            GlobalVars.checkPointActivated = false;
        }else if (other.gameObject.tag.Equals("BadWay"))
        {
            Debug.Log("Atravieso --> " + other.gameObject.name + " - BadWay");
            // GameOver
            GlobalVars.GAME_OVER = true;
        }
        else if (other.gameObject.tag.Equals("Finish"))
        {
            Debug.Log("Atravieso --> " + other.gameObject.name + " - Finish");
            GlobalVars.FINISH = true;
        }
    }
}
