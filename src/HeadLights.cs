using UnityEngine;

/// <summary>
/// Has no behavior; attaching it does nothing.
/// </summary>
public class HeadLights : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
