/*
 * Maps keyboard keys onto the local car's InputCar flags each physics step: arrows steer,
 * accelerate and brake, and E switches the engine on. Start takes the local car straight from
 * FindLocalCar, and FixedUpdate repeats the lookup whenever controlCenter is null.
 */
using UnityEngine;

public class GameControll : MonoBehaviour {


	private GameObject controlCenter;
	private InputCar input;
	private bool on;
	private Car datacar;
	public AudioSource[] startEngine;
	private bool playerIsLocal;
	// Use this for initialization
	void Start () {
		controlCenter = GameObject.FindGameObjectWithTag ("controlcenter").GetComponent<FindLocalCar>().localPlayer;
		input = controlCenter.GetComponent<InputCar> ();
		startEngine = controlCenter.GetComponents<AudioSource> ();
		datacar = controlCenter.GetComponent<Car> ();

	}

	// Update is called once per frame
	void FixedUpdate () {
		if (controlCenter == null) {
			controlCenter = GameObject.FindGameObjectWithTag ("controlcenter").GetComponent<FindLocalCar>().localPlayer;
			input = controlCenter.GetComponent<InputCar> ();
			startEngine = controlCenter.GetComponents<AudioSource> ();
			datacar = controlCenter.GetComponent<Car> ();
		}
			
			// With the engine off, gas and brake are held false whatever keys are down, while
			// steering still follows the keys.
			if (input.onOffengine) {
				if (Input.GetKey (KeyCode.UpArrow)) {
					input.up = true;
				}
				else
				{
					input.up = false;
				}
				if (Input.GetKey (KeyCode.DownArrow)) {
					input.down = true;
				}
				else
				{
					input.down = false;
				}
			} 
			else {
			input.up = false;
			input.down = false;
				
			}

			if (Input.GetKey (KeyCode.LeftArrow)) {
				input.left = true;
			}
			else
			{
				input.left = false;
			}

			if (Input.GetKey (KeyCode.RightArrow)) {
				input.right = true;
			}
			else
			{
				input.right = false;
			}

			if (Input.GetKey (KeyCode.E)) {
				input.onOffengine = true;
			}
		}


	/// <summary>
	/// The argument is the current state: true switches the engine off, while false switches it on
	/// and plays the car's first AudioSource.
	/// </summary>
	public void turnEngineOnOff(bool engine)
	{
		if (engine) {
			input.onOffengine = false;
		} 
		else if(!engine){

		
			input.onOffengine = true;
			startEngine [0].Play ();

		}
	}

}
