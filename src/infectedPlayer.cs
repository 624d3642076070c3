/*
 * Holds each car's infected-mode flags and runs the local player's round. InfectedNetworkMessages
 * sets these flags on every client, and this script reads them. It hides or shows name labels,
 * runs a countdown and a five-minute timer, and ends the round through a command that calls an RPC
 * to reset every client. When the local car hits another car, it reports the infection through
 * InfectedNetworkMessages.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Networking;

public class InfectedPlayer : NetworkBehaviour {

	//varibels;
	public bool isInfected;//infected
	public bool isInGame;//in inFcted game;
	public bool isHost;//yes or not
	public bool isStarted;

	private InfectedUI infectedUi; //infected UI data control
	/// <summary>
	/// Shown one after another in playersNameUI[5] by startCounter.
	/// </summary>
	private string[] count = {"3", "2", "1", "GO And Win"};
	private InfectedNetworkMessages infectedManager;// thette is the infected network managment
	private GameObject localCar;// local car
	/// <summary>
	/// Round length in seconds: 300 is five minutes. leaveInfected and resetDataOfTheGame restore
	/// it.
	/// </summary>
	private float timeLeft = 300;


	// Use this for initialization
	void Start () {                                 
		getLocalCar();
		infectedUi = GameObject.FindGameObjectWithTag("infectedUI").GetComponent<InfectedUI>();
	}
	
	// Update is called once per frame
	void Update () {
		// Retries each frame while localCar is still null, so localCar and infectedManager get
		// filled once the local player exists.
		getLocalCar ();

		if(isStarted){
			TimeLeft();
		}
	}

	void TimeLeft(){
		timeLeft -= Time.deltaTime;
		
		// The cast applies to timeLeft before the division. Example: timeLeft 125.4 gives minutes
		// 125/60 = 2, seconds 125%60 = 5 and ms 125400%1000 = 400, shown as "02:05:400".
		int minutes = (int)timeLeft / 60;
		int seconds = (int) timeLeft % 60;
		float ms = timeLeft * 1000;
		ms = ms % 1000;
		infectedUi.playersNameUI[6].text = System.String.Format ("{0:00}:{1:00}:{2:000}",minutes, seconds, ms);

		// Clearing isStarted stops further ticks, so this instance sends CmdRefresh once per
		// round.
		if(timeLeft == 0 || timeLeft < 0){
			CmdRefresh();
			isStarted = false;
		}
	}

	/// <summary>
	/// Runs on the server and calls RpcRefresh, which runs resetDataOfTheGame for this object on
	/// every client.
	/// </summary>
	[Command]
	void CmdRefresh(){
		RpcRefresh ();
	}

	[ClientRpc]
	void RpcRefresh(){
		resetDataOfTheGame ();
	}

	public void leaveInfected(){
		
		GameObject[] car = GameObject.FindGameObjectsWithTag("car");
		
		// Indices 0 to 4 hold player names and get their colour reset; every label is hidden.
		// Other code uses index 5 for the countdown, 6 for the timer, 7 and 8 for extra labels, so
		// the array needs at least nine entries.
		for(int i = 0; i < infectedUi.playersNameUI.Length; i++){
			if(i < 5){
				infectedUi.playersNameUI[i].color = Color.white;
			}
			infectedUi.playersNameUI[i].enabled = false;
		}
		for(int i = 0; i < car.Length; i++){
			if(car[i].GetComponent<PlayerInfoOnline>().netId != localCar.GetComponent<PlayerInfoOnline>().netId){
				car[i].transform.Find ("CenterOffMass/CameraFollow/PlayerName").gameObject.SetActive(true);
				car[i].transform.Find("CenterOffMass/CameraFollow/PlayerName/Name").GetComponent<TextMesh>().color = Color.white;
			}
		}
		// Frees the local car; the message handler has already cleared this car's flags before
		// calling here.
		localCar.GetComponent<Rigidbody>().isKinematic = false;
		infectedUi.gameStarted = false;
		isStarted = false;
		infectedUi.infectedEffect.enabled = false;
		timeLeft = 300;

	}

	public void resetDataOfTheGame(){
		infectedUi.showResults();

		GameObject[] car = GameObject.FindGameObjectsWithTag("car");

		for(int i = 0; i < infectedUi.playersNameUI.Length; i++){
			if(i < 5){
				infectedUi.playersNameUI[i].color = Color.white;
			}
			infectedUi.playersNameUI[i].enabled = false;
		}
		
		// Other cars' labels are shown again and their flags cleared here; the local car's flags
		// are cleared below.
		for(int i = 0; i < car.Length; i++){
			if(car[i].GetComponent<PlayerInfoOnline>().netId != localCar.GetComponent<PlayerInfoOnline>().netId){
				car[i].transform.Find ("CenterOffMass/CameraFollow/PlayerName").gameObject.SetActive(true);
				car[i].transform.Find("CenterOffMass/CameraFollow/PlayerName/Name").GetComponent<TextMesh>().color = Color.white;
				car[i].GetComponent<InfectedPlayer>().isHost = false;
				car[i].GetComponent<InfectedPlayer>().isInfected = false;
				car[i].GetComponent<InfectedPlayer>().isInGame = false;
				car[i].GetComponent<InfectedPlayer>().isStarted = false;
			}
		}
		// Re-enables the entry trigger so players can join a new round.
		GameObject.FindGameObjectWithTag("infectedmode").GetComponent<BoxCollider>().enabled = true;
		infectedUi.gameStarted = false;
		localCar.GetComponent<InfectedPlayer>().isStarted = false;
		localCar.GetComponent<InfectedPlayer>().isInfected = false;
		localCar.GetComponent<InfectedPlayer>().isInGame = false;
		localCar.GetComponent<InfectedPlayer>().isHost = false;
		localCar.GetComponent<InfectedPlayer>().timeLeft = 300;
		infectedUi.infectedEffect.enabled = false;
		timeLeft = 300;
	}

	public void checkIfAllPlayersInfecter(){
		GameObject[] car = GameObject.FindGameObjectsWithTag("car");
		// Stays true unless some in-game car is uninfected, so it is also true when no car is in
		// game.
		bool isAllInfected = true;
		for(int i = 0; i < car.Length; i++){
			if(car[i].GetComponent<InfectedPlayer>().getIsInGame() && !car[i].GetComponent<InfectedPlayer>().getIsInfected()){
				isAllInfected = false;
			}
		}

		if(isAllInfected){
			CmdRefresh();
		}
	}

	public void joinTheGame(bool setInGame, bool setHost){
		isInGame = setInGame;
		isHost = setHost;
	}

	public void InfectPlayer(){

		isInfected = true;

		// Checks the local car, not this one, so the infected effect shows only on the client
		// whose own car is infected.
		if(localCar.GetComponent<InfectedPlayer>().getIsInfected()){
			infectedUi.playersNameUI[8].enabled = true;
			infectedUi.infectedEffect.enabled = true;
		}
	}
	
	public void StartTheGame(){

		// Only a client whose own car is playing reacts: other non-playing cars' labels are hidden
		// and playing cars' labels shown.
		if(localCar.GetComponent<InfectedPlayer>().isInGame){

			GameObject[] car = GameObject.FindGameObjectsWithTag("car");

			for(int i = 0; i < car.Length; i++){

				if(!car[i].GetComponent<InfectedPlayer>().getIsInGame() && car[i].GetComponent<PlayerInfoOnline>().netId != localCar.GetComponent<PlayerInfoOnline>().netId){
					car[i].transform.Find ("CenterOffMass/CameraFollow/PlayerName").gameObject.SetActive(false);
				}
				else if(car[i].GetComponent<InfectedPlayer>().getIsInGame() && car[i].GetComponent<PlayerInfoOnline>().netId != localCar.GetComponent<PlayerInfoOnline>().netId){	
					car[i].transform.Find ("CenterOffMass/CameraFollow/PlayerName").gameObject.SetActive(true);
					
				}
			}
			// Set before the countdown, so the timer in Update starts ticking during the
			// countdown's 3.5 seconds.
			isStarted = true;
			StartCoroutine (startCounter());
		}
	}

	public bool getIsHost(){
		return isHost;
	}

	public bool getIsInGame(){
		return isInGame;
	}

	public bool getIsInfected(){
		return isInfected;
	}

	public bool getIsStarted(){
		return isStarted;
	}

	void getLocalCar(){
		if(localCar == null){
			localCar = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
			infectedManager = GameObject.FindGameObjectWithTag("infectedmode").GetComponent<InfectedNetworkMessages>();
		}
	}
	
	public void leaveThisGame(){
		infectedManager.leaveInfectedGame (localCar.GetComponent<PlayerInfoOnline>().netId);
	}

	IEnumerator startCounter(){
		
		// Counts down 3, 2, 1 at one-second steps, then shows the last text for half a second
		// before swapping to the timer label.
		infectedUi.playersNameUI[7].enabled = false;
		infectedUi.playersNameUI[5].enabled = true;
		infectedUi.playersNameUI[5].text = count[0];
		yield return new WaitForSeconds (1);
		infectedUi.playersNameUI[5].text = count[1];
		yield return new WaitForSeconds (1);
		infectedUi.playersNameUI[5].text = count[2];
		yield return new WaitForSeconds (1);
		infectedUi.playersNameUI[5].text = count[3];
		yield return new WaitForSeconds (0.5f);
		infectedUi.playersNameUI[5].enabled = false;
		infectedUi.playersNameUI[6].enabled = true;

		// Releases the local car once the countdown ends.
		localCar.GetComponent<Rigidbody>().isKinematic  = false; 
	}

	void OnTriggerEnter(Collider other){
		// Only the local car's own instance handles the trigger, so only the local player's enter
		// button changes.
		if(localCar.GetComponent<PlayerInfoOnline>().netId == GetComponent<PlayerInfoOnline>().netId){
			if(other.tag == "infectedmode"){
				infectedUi.enableEnterButton();
			}
		}
	}
	
	void OnTriggerExit(Collider other){
		if(localCar.GetComponent<PlayerInfoOnline>().netId == GetComponent<PlayerInfoOnline>().netId){
			if(other.tag == "infectedmode"){
				infectedUi.disableEnterButton();
			}
		}
	}

	/// <summary>
	/// Only the local car's instance reports; infection is sent when the local car is in game and
	/// infected and the other car is in game but not infected. The flag changes only when the
	/// server's echo arrives.
	/// </summary>
	void OnCollisionEnter(Collision other){
		if(localCar.GetComponent<PlayerInfoOnline>().netId == GetComponent<PlayerInfoOnline>().netId){
			if(other.gameObject.tag == "car"){
				if(other.gameObject.GetComponent<InfectedPlayer>().getIsInGame() && !other.gameObject.GetComponent<InfectedPlayer>().getIsInfected()){
					if(localCar.GetComponent<InfectedPlayer>().getIsInGame() && localCar.GetComponent<InfectedPlayer>().getIsInfected()){
						infectedManager.infectPlayer(other.gameObject.GetComponent<PlayerInfoOnline>().netId);
					}
				}
			}
		}
	}
}
