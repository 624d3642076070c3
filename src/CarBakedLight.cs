/*
 * Start and Update bodies are empty, so this component does nothing.
 */
using UnityEngine;

public class CarBakedLight : MonoBehaviour {

	void Start () {
	}
	
    private string[] folder;
	private string path = string.Empty;
	void Update () {
	}
}
