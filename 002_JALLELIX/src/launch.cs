using UnityEngine;

public class launch : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	
		// Runs once when this component starts, not every frame.
		Partytrack.start (1, "sample");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
