using UnityEngine;

/// <summary>
/// Has no behaviour; it only exists as a component.
/// </summary>
public class MusicControler : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
