using UnityEngine;

/// <summary>
/// Sits on a computer rider. Normal checkpoints are handled by the waypoint tracker, so only the
/// finish is handled here.
/// </summary>
public class AICheckPointController : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider other)
    {
        //Solo toma la decision para finish -> para los normales ya lo gestiono el waypoint que utilizan
        if (other.gameObject.tag.Equals("Finish"))
        {
            //AÑADO POSICION AL ENEMIGO
            try
            {
                // The rider stops following waypoints after the finish. A missing component is
                // logged and the place count still goes up.
                gameObject.GetComponent<UnityStandardAssets.Utility.WaypointProgressTracker>().enabled = false;
                gameObject.GetComponent<UnityStandardAssets.Vehicles.Car.CarAIControl>().enabled = false;
            }
            catch(System.Exception e)
            {
                Debug.Log(e.ToString());
            }
            // Each computer rider that finishes first pushes the player's place back by one.
            GlobalVars.playerPosition++;
        }
    }
}
