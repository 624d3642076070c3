/*
 * Runs an offline taxi job loop for the local player's car. After a delay it offers a fare of 800
 * to 3999 and places the passenger at the nearest pickup point more than 30 units away, and
 * startJob then routes navigation to that point. Picking the passenger up moves a drop-off marker
 * to a randomly distant point. Finishing or stopping the job resets the markers, UI and navigation
 * and schedules the next offer 15 seconds later. Every pickup and drop-off uses one of 125
 * local-space points with yaw rotations filled in Start, and the job methods need the taxi
 * reference that Update looks up.
 */
using UnityEngine;
using System.Collections;


public class TaxiManagement : MonoBehaviour{

	private Navigation navigation;
	/// <summary>
	/// Holds all AudioSources on this object: index 0 plays when a job is offered and index 1 on
	/// pickup and when a job ends, so at least two are required.
	/// </summary>
	private AudioSource[] audioTaxiEffects;	

	private Database data;
	private TaxiCanvas taxiUI;

	/// <summary>
	/// Comes from the database-tagged object; its TaxiAdLogic runs every time a job stops.
	/// </summary>
	private AdManager ad;

	public GameObject passenger;
	public GameObject passengerEndTrip;
	public GameObject taxi;
	/// <summary>
	/// Holds the fare of the current offer, drawn in offerJob and paid out by finishTheJob.
	/// </summary>
	public int money;
	/// <summary>
	/// Holds pickup and drop-off points in this object's local space, index-aligned with rotation;
	/// registerLocations replaces both arrays in Start, so inspector values are overwritten.
	/// </summary>
	public Vector3[] position;
	public Vector3[] rotation;


	/// <summary>
	/// Minimum distance, drawn in passengerDestination, that the chosen drop-off point must have
	/// from the taxi.
	/// </summary>
	private int range;

	private int count=0;
	private bool jobAccepted=false;
	/// <summary>
	/// Set on pickup and cleared again by stopJob.
	/// </summary>
	public bool passengertaken=false;

	/// <summary>
	/// Resolves each dependency by name or tag, so the scene needs a Navigation object, objects
	/// tagged database and taxiui, and children named Passenger and PassengerEndTrip under this
	/// object; both markers start hidden.
	/// </summary>
	void Start (){
		audioTaxiEffects = gameObject.GetComponents<AudioSource> ();
		navigation = GameObject.Find ("Navigation").GetComponent<Navigation> ();
		passenger = gameObject.transform.Find ("Passenger").gameObject;
		passengerEndTrip = gameObject.transform.Find ("PassengerEndTrip").gameObject;
		data = GameObject.FindGameObjectWithTag ("database").GetComponent<Database> ();
		ad = GameObject.FindGameObjectWithTag ("database").GetComponent<AdManager> ();
		taxiUI = GameObject.FindGameObjectWithTag ("taxiui").GetComponent<TaxiCanvas> ();
		passenger.SetActive(false);

		passengerEndTrip.SetActive(false);

		// Must run before any job method, since all of them index position and rotation.
		registerLocations ();
	}

	// Update is called once per frame
	void Update () {
		// Retried every frame while null, so the taxi gets assigned as soon as FindLocalCar on the
		// controlcenter-tagged object reports a local player.
		if (taxi == null){
			taxi = GameObject.FindGameObjectWithTag("controlcenter").GetComponent<FindLocalCar>().localPlayer;
		}
	}

	public void StartTaxiSystem(){
		// The offer loop starts only when Database reports offline play; in online play nothing is
		// scheduled.
		if(!data.isOnline){
			StartCoroutine(delayTimeWhenOfferingAjob(true));
		}
	}


	//Each Random Job offering is called here
	IEnumerator delayTimeWhenOfferingAjob(bool jobstatus){
		float timetemp=0;
		if(jobstatus){
			timetemp = 5;
		}
		else{
			timetemp = 15f;
		}


		yield return new WaitForSeconds(timetemp);

		// The name is checked after the wait, so if the player is in another car by then, no offer
		// is made and no further offer is scheduled.
		if(taxi.name == "TaxiCar(Clone)"){ // only for taxi car this should work
			offerJob ();
		}
	}

	private void offerJob(){
		audioTaxiEffects [0].Play();

		// The int overload of Random.Range excludes the maximum, so fares run from 800 to 3999.
		money = Random.Range(800, 4000);

		taxiUI.setPayment (money);
		taxiUI.showTaxiCanvas();
		passenger.SetActive(true);
		// Places the pickup marker relative to where the taxi is when the offer appears, not when
		// the job is accepted.
		passengerLocation (taxi);
	}

	/// <summary>
	/// Schedules the next offer with the 15-second delay, but only while the player is in the taxi
	/// car.
	/// </summary>
	public void JobIsRejected(){
		if(taxi.name == "TaxiCar(Clone)"){ // only for taxi car this should work
			StartCoroutine(delayTimeWhenOfferingAjob(false));
		}
	}

	/// <summary>
	/// Sets the pickup marker's current world position as the navigation target and clears the
	/// TaxiCanvas ontime flag.
	/// </summary>
	public void startJob(){

		navigation.setDestination (passenger.transform.position);
		navigation.startNavigation ();
		taxiUI.ontime = false;
	}

	public void getPassengerInTheCar(){
		audioTaxiEffects [1].Play ();
		// Selects the drop-off point; when a point qualifies, passengerDestination also hides the
		// pickup marker, shows the drop-off marker and retargets navigation.
		passengerDestination (taxi);
		passengertaken = true;
	}
	public void finishTheJob(){
		
		// stopJob runs first to reset everything and queue the next offer; it leaves money
		// unchanged, so the offered fare is what the FuelSystem is credited below.
		stopJob ();

		taxi.GetComponent<FuelSystem> ().depositMoney (money);


	}

	/// <summary>
	/// Common end of every job, paid or not: runs the ad logic, clears the CarCollidersCheck
	/// onetimeTaxi flag, hides both markers and the money texts, stops the money drop and stops
	/// navigation.
	/// </summary>
	public void stopJob(){
		ad.TaxiAdLogic ();
		audioTaxiEffects [1].Play ();
		taxi.GetComponent<CarCollidersCheck> ().onetimeTaxi = false;
		passengerEndTrip.SetActive(false);
		passenger.SetActive(false);
		passengertaken = false;
		taxiUI.money.enabled = false;
		taxiUI.moneyminus.enabled = false;
		taxiUI.StopMoneyDrop ();
		navigation.stopNavigation ();

		if(taxi.name == "TaxiCar(Clone)"){ // only for taxi car this should work
			StartCoroutine(delayTimeWhenOfferingAjob(false));
		}
	}

	/// <summary>
	/// Picks the nearest point farther than 30 units from player, with 10000 as the starting cap.
	/// For example, distances of 12, 45 and 80 choose index 1. If no point lies between 30 and
	/// 10000, locationnumber stays 0 and point 0 is used.
	/// </summary>
	public void passengerLocation(GameObject player){
		float playerPassengerPosition = 0;
		int locationnumber = 0;
		float testvalue = 10000;
		for (int i = 0; i < position.Length; i++) {
			// The position entries are local to this object, so TransformPoint converts them to
			// world space before the distance is measured.
			playerPassengerPosition = Vector3.Distance (player.transform.position, transform.TransformPoint (position[i]));
			// Both comparisons are strict: on a tie the earlier index is kept, and a point exactly
			// 30 units away is skipped.
			if(playerPassengerPosition<testvalue && playerPassengerPosition > 30){
				testvalue = playerPassengerPosition;
				locationnumber = i;
			}

		}
		changePassengerLocation (passenger, locationnumber); 
	}

	/// <summary>
	/// Draws a distance threshold between 300 and the distance of the farthest point, then takes
	/// the first point in array order at or beyond it, which is not necessarily the point closest
	/// to the threshold.
	/// </summary>
	public void passengerDestination(GameObject player){
		int max = 0;
		float playerPassengerPosition = 0;

		for (int i = 0; i < position.Length; i++) {
			playerPassengerPosition = Vector3.Distance (player.transform.position, transform.TransformPoint (position[i]));
			if(max<playerPassengerPosition){
				// Truncated to int for the int overload of Random.Range; for example, a farthest
				// distance of 1523.8 gives max 1523.
				max = (int)playerPassengerPosition;
			}
		}
		
		// Excludes max, so with max 1523 the range falls between 300 and 1522.
		range = Random.Range (300, max);

		for (int i = 0; i < position.Length; i++) {
			playerPassengerPosition = Vector3.Distance (player.transform.position, transform.TransformPoint (position[i]));
			// The threshold is below max, and the farthest point is at least max away, so whenever
			// max exceeds 300 at least that point qualifies and the loop breaks.
			if(playerPassengerPosition >= range){
				passenger.SetActive(false);
				passengerEndTrip.SetActive(true);
				changePassengerLocation(passengerEndTrip, i);
				navigation.setDestination(passengerEndTrip.transform.position);
				break;
			}
		}
	}

	/// <summary>
	/// The parameter shadows the passenger field, so this moves whichever marker is passed in. It
	/// sets local position and yaw, which match the world points measured with TransformPoint as
	/// long as the marker is a direct child of this object, as Start finds it. loc must be below
	/// 125.
	/// </summary>
	void changePassengerLocation(GameObject passenger, int loc){
		passenger.transform.localPosition = position [loc];
		passenger.transform.localEulerAngles = rotation [loc];
	}

	/// <summary>
	/// Fills 125 index-aligned entries: positions are in this object's local space, and rotations
	/// are Euler angles with only a Y yaw. To add a point, grow both arrays and set both entries,
	/// because changePassengerLocation reads the rotation at the same index as the position.
	/// </summary>
	void registerLocations(){

		position = new Vector3[125];
		rotation = new Vector3[125];
		position[0]= new Vector3(-73.5011f, -0.6230011f, 31.56616f);
		position[1]= new Vector3(-3.25f, -0.6230011f, 18.336f);
		position[2]= new Vector3(314.74f, -0.6230011f, -277.83f);
		position[3]= new Vector3(361.249f, -0.6230011f, -71.186f);
		position[4]= new Vector3(-222.78f, -0.6230011f, -213.833f);
		position[5]= new Vector3(-142.988f, -0.513f, -654.163f);
		position[6]= new Vector3(-96.522f, 4.574f, -935.587f);
		position[7]= new Vector3(-691.87f, -0.419f, -949.93f);
		position[8]= new Vector3(-670.5f, -0.369f, -948.89f);
		position[9]= new Vector3(-793.9f, -0.668f, -991.6f);
		position[10]= new Vector3(-652.7f, -0.719f, -829.2f);
		position[11]= new Vector3(-647.69f, -0.719f, -857.88f);
		position[12]= new Vector3(-538.908f, -0.719f, -779.854f);
		position[13]= new Vector3(-528.4f, -0.719f, -704.9f);
		position[14]= new Vector3(-570.422f, -0.678f, -716.91f);
		position[15]= new Vector3(-601.9f, -0.719f, -748.2f);
		position[16]= new Vector3(-525.42f, -0.719f, -727.5f);
		position[17]= new Vector3(-566.209f, -0.719f, -744.311f);
		position[18]= new Vector3(-569.874f, -0.719f, -643.389f);
		position[19]= new Vector3(-610.358f, -0.704f, -646.772f);
		position[20]= new Vector3(-631.01f, -0.69f, -605.17f);
		position[21]= new Vector3(-686.37f, 4.126f, -546.15f);
		position[22]= new Vector3(-556.547f, -0.712f, -476.056f);
		position[23]= new Vector3(-554.8f, -0.712f, -426.75f);
		position[24]= new Vector3(-632.54f, -0.595f, -404.93f);
		position[25]= new Vector3(-693.147f, -0.678f, -274.451f);
		position[26]= new Vector3(-695.979f, -0.72f, -243.851f);
		position[27]= new Vector3(-418.446f, -0.62f, -245.574f);
		position[28]= new Vector3(-411.77f, -0.618f, -221.01f);
		position[29]= new Vector3(-427.58f, -0.732f, -157.96f);
		position[30]= new Vector3(-451.565f, -0.712f, -157.173f);
		position[31]= new Vector3(-449.207f, -0.721f, -149.999f);
		position[32]= new Vector3(-522.494f, 3.078f, 78.981f);
		position[33]= new Vector3(-577.307f, -0.612f, 414.465f);
		position[34]= new Vector3(-608.82f, -0.637f, 765.37f);
		position[35]= new Vector3(-600.4f, -0.593f, 787.05f);
		position[36]= new Vector3(-635.5f, -0.593f, 777.6f);
		position[37]= new Vector3(-543.1f, 0.268f, 875.82f);
		position[38]= new Vector3(-200.09f, 3.279f, 834.98f);
		position[39]= new Vector3(134.772f, -0.391f, 849.766f);
		position[40]= new Vector3(195.132f, 15.492f, 621.912f);
		position[41]= new Vector3(327.878f, -0.627f, 674.22f);
		position[42]= new Vector3(336.289f, -0.627f, 664.124f);
		position[43]= new Vector3(363.586f, -0.611f, 652.273f);
		position[44]= new Vector3(385.16f, -0.717f, 624.99f);
		position[45]= new Vector3(467.626f, -0.727f, 579.266f);
		position[46]= new Vector3(457.6f, -0.727f, 586.1f);
		position[47]= new Vector3(441.404f, -0.727f, 594.807f);
		position[48]= new Vector3(501.9f, -0.719f, 591.4f);
		position[49]= new Vector3(518.25f, -0.719f, 571.51f);
		position[50]= new Vector3(521.82f, -0.719f, 577.44f);
		position[51]= new Vector3(546.61f, -0.719f, 574.47f);
		position[52]= new Vector3(537.8f, -0.719f, 604f);
		position[53]= new Vector3(565.2f, -0.639f, 659.5f);
		position[54]= new Vector3(497.79f, -0.713f, 502.949f);
		position[55]= new Vector3(511.566f, -0.72f, 425.14f);
		position[56]= new Vector3(516f, -0.704f, 320.69f);
		position[57]= new Vector3(506.53f, -0.704f, 316.57f);
		position[58]= new Vector3(597.313f, 1.943f, 395.256f);
		position[59]= new Vector3(592.5f, -0.729f, 439.04f);
		position[60]= new Vector3(587.089f, 0.462f, 410.586f);
		position[61]= new Vector3(585.32f, -0.716f, 437.35f);
		position[62]= new Vector3(586.83f, -0.716f, 523.37f);
		position[63]= new Vector3(594.6f, -0.73f, 523.2f);
		position[64]= new Vector3(595.051f, -0.718f, 564.441f);
		position[65]= new Vector3(590.2f, -0.718f, 606.97f);
		position[66]= new Vector3(583.583f, -0.621f, 648.976f);
		position[67]= new Vector3(504.118f, -0.621f, 687.174f);
		position[68]= new Vector3(444.227f, -0.645f, 686.872f);
		position[69]= new Vector3(318.409f, -0.645f, 687.183f);
		position[70]= new Vector3(304.11f, -0.645f, 716.4f);
		position[71]= new Vector3(138.75f, -0.645f, 789.09f);
		position[72]= new Vector3(426.642f, -0.2f, 899.658f);
		position[73]= new Vector3(728.26f, -0.631f, 906.62f);
		position[74]= new Vector3(1051.425f, 0.418f, 806.419f);
		position[75]= new Vector3(1105.847f, 3.26f, 769.575f);
		position[76]= new Vector3(1014.765f, -0.632f, 425.017f);
		position[77]= new Vector3(956.1f, -0.632f, 430.25f);
		position[78]= new Vector3(940.23f, 1.047f, 102.17f);
		position[79]= new Vector3(969.481f, 1.303f, 225.85f);
		position[80]= new Vector3(1119.786f, 4.722f, 104.614f);
		position[81]= new Vector3(1117.222f, 5.694f, -31.434f);
		position[82]= new Vector3(1078.991f, 3.403f, -322.854f);
		position[83]= new Vector3(987.078f, -0.712f, -358.547f);
		position[84]= new Vector3(863.314f, -0.712f, -406.598f);
		position[85]= new Vector3(868.44f, -0.646f, -481.03f);
		position[86]= new Vector3(890.265f, -0.635f, -470.835f);
		position[87]= new Vector3(878.659f, -0.707f, -427.431f);
		position[88]= new Vector3(920.725f, -0.736f, -385.171f);
		position[89]= new Vector3(893.126f, -0.609f, -205.817f);
		position[90]= new Vector3(877.117f, -0.626f, -150.644f);
		position[91]= new Vector3(988.86f, -0.727f, -365.885f);
		position[92]= new Vector3(970.66f, -0.727f, -505.92f);
		position[93]= new Vector3(1110.69f, 10.036f, -788.461f);
		position[94]= new Vector3(595.98f, -0.637f, -654.39f);
		position[95]= new Vector3(595.6f, -0.637f, -660.8f);
		position[96]= new Vector3(556.428f, -0.617f, -873.307f);
		position[97]= new Vector3(60.221f, -0.617f, -774.04f);
		position[98]= new Vector3(49.577f, -0.74f, -775.442f);
		position[99]= new Vector3(-429.26f, -0.74f, -809.82f);
		position[100]= new Vector3(-383.01f, -0.627f, -241.88f);
		position[101]= new Vector3(-255.81f, -0.627f, -204.04f);
		position[102]= new Vector3(-52.09f, -0.633f, -547.97f);
		position[103]= new Vector3(237.87f, -0.626f, -36.97f);
		position[104]= new Vector3(400.32f, -0.047f, 164.9f);
		position[105]= new Vector3(424.626f, -0.62f, 233.166f);
		position[106]= new Vector3(399.296f, 3.11f, 307.13f);
		position[107]= new Vector3(-24.8f, 1.803f, 272.11f);
		position[108]= new Vector3(-201.92f, 64.234f, 193.553f);
		position[109]= new Vector3(-217.65f, 67.027f, 115.97f);
		position[110]= new Vector3(-220.12f, 66.895f, 103.52f);
		position[111]= new Vector3(-303.21f, 72.28f, 106.25f);
		position[112]= new Vector3(-377.55f, 94.678f, 233.96f);
		position[113]= new Vector3(-331.79f, 95.494f, 244.17f);
		position[114]= new Vector3(-344.57f, 95.289f, 234.72f);
		position[115]= new Vector3(-283.33f, 95.58f, 213.09f);
		position[116]= new Vector3(-291.67f, 95.58f, 212.55f);
		position[117]= new Vector3(-291.329f, 95.716f, 271.807f);
		position[118]= new Vector3(-265.067f, 95.655f, 267.929f);
		position[119]= new Vector3(-284.86f, 96.534f, 317.14f);
		position[120]= new Vector3(-301.8f, 96.534f, 346f);
		position[121]= new Vector3(-292.689f, 96.517f, 371.423f);
		position[122]= new Vector3(-310.095f, 96.107f, 407.64f);
		position[123]= new Vector3(-289.288f, 96.555f, 346.745f);
		position[124]= new Vector3(-288.84f, 96.548f, 339.2f);

		rotation[0]= new Vector3(0f, 203.6646f, 0f);
		rotation[1]= new Vector3(0f, 282.0747f, 0f);
		rotation[2]= new Vector3(0f, 348.4774f, 0f);
		rotation[3]= new Vector3(0f, 206.7742f, 0f);
		rotation[4]= new Vector3(0f, 11.16185f, 0f);
		rotation[5]= new Vector3(0f, 325.5135f, 0f);
		rotation[6]= new Vector3(0f, 2.507492f, 0f);
		rotation[7]= new Vector3(0f, 185.3116f, 0f);
		rotation[8]= new Vector3(0f, 185.3116f, 0f);
		rotation[9]= new Vector3(0f, 36.66063f, 0f);
		rotation[10]= new Vector3(0f, 36.66063f, 0f);
		rotation[11]= new Vector3(0f, 321.9038f, 0f);
		rotation[12]= new Vector3(0f, 350.0503f, 0f);
		rotation[13]= new Vector3(0f, 252.4478f, 0f);
		rotation[14]= new Vector3(0f, 180.066f, 0f);
		rotation[15]= new Vector3(0f, 260.6198f, 0f);
		rotation[16]= new Vector3(0f, 254.8535f, 0f);
		rotation[17]= new Vector3(0f, 254.8535f, 0f);
		rotation[18]= new Vector3(0f, 88.3715f, 0f);
		rotation[19]= new Vector3(0f, 145.3073f, 0f);
		rotation[20]= new Vector3(0f, 125.8352f, 0f);
		rotation[21]= new Vector3(0f, 318.139f, 0f);
		rotation[22]= new Vector3(0f, 82.04674f, 0f);
		rotation[23]= new Vector3(0f, 25.81919f, 0f);
		rotation[24]= new Vector3(0f, 88.75314f, 0f);
		rotation[25]= new Vector3(0f, 266.9253f, 0f);
		rotation[26]= new Vector3(0f, 266.9253f, 0f);
		rotation[27]= new Vector3(0f, 357.1565f, 0f);
		rotation[28]= new Vector3(0f, 260.6601f, 0f);
		rotation[29]= new Vector3(0f, 3.732404f, 0f);
		rotation[30]= new Vector3(0f, 355.3029f, 0f);
		rotation[31]= new Vector3(0f, 185.2471f, 0f);
		rotation[32]= new Vector3(0f, 263.0433f, 0f);
		rotation[33]= new Vector3(0f, 95.64227f, 0f);
		rotation[34]= new Vector3(0f, 273.616f, 0f);
		rotation[35]= new Vector3(0f, 195.5385f, 0f);
		rotation[36]= new Vector3(0f, 117.4345f, 0f);
		rotation[37]= new Vector3(0f, 30.0363f, 0f);
		rotation[38]= new Vector3(0f, 344.6554f, 0f);
		rotation[39]= new Vector3(0f, 344.6554f, 0f);
		rotation[40]= new Vector3(0f, 206.1002f, 0f);
		rotation[41]= new Vector3(0f, 56.13868f, 0f);
		rotation[42]= new Vector3(0f, 45.84232f, 0f);
		rotation[43]= new Vector3(0f, 274.3221f, 0f);
		rotation[44]= new Vector3(0f, 240.8665f, 0f);
		rotation[45]= new Vector3(0f, 271.6725f, 0f);
		rotation[46]= new Vector3(0f, 0.4561554f, 0f);
		rotation[47]= new Vector3(0f, 195.2638f, 0f);
		rotation[48]= new Vector3(0f, 195.2638f, 0f);
		rotation[49]= new Vector3(0f, 31.02352f, 0f);
		rotation[50]= new Vector3(0f, 212.5698f, 0f);
		rotation[51]= new Vector3(0f, 163.4204f, 0f);
		rotation[52]= new Vector3(0f, 110.5047f, 0f);
		rotation[53]= new Vector3(0f, 79.29831f, 0f);
		rotation[54]= new Vector3(0f, 79.29831f, 0f);
		rotation[55]= new Vector3(0f, 346.1006f, 0f);
		rotation[56]= new Vector3(0f, 132.0485f, 0f);
		rotation[57]= new Vector3(0f, 221.4148f, 0f);
		rotation[58]= new Vector3(0f, 251.3885f, 0f);
		rotation[59]= new Vector3(0f, 268.993f, 0f);
		rotation[60]= new Vector3(0f, 91.04408f, 0f);
		rotation[61]= new Vector3(0f, 91.04408f, 0f);
		rotation[62]= new Vector3(0f, 91.04408f, 0f);
		rotation[63]= new Vector3(0f, 270.5131f, 0f);
		rotation[64]= new Vector3(0f, 270.5131f, 0f);
		rotation[65]= new Vector3(0f, 96.97946f, 0f);
		rotation[66]= new Vector3(0f, 37.33076f, 0f);
		rotation[67]= new Vector3(0f, 4.51393f, 0f);
		rotation[68]= new Vector3(0f, 359.4637f, 0f);
		rotation[69]= new Vector3(0f, 57.49949f, 0f);
		rotation[70]= new Vector3(0f, 65.22652f, 0f);
		rotation[71]= new Vector3(0f, 351.1103f, 0f);
		rotation[72]= new Vector3(0f, 351.1103f, 0f);
		rotation[73]= new Vector3(0f, 189.157f, 0f);
		rotation[74]= new Vector3(0f, 264.314f, 0f);
		rotation[75]= new Vector3(0f, 283.6765f, 0f);
		rotation[76]= new Vector3(0f, 12.37616f, 0f);
		rotation[77]= new Vector3(0f, 12.37616f, 0f);
		rotation[78]= new Vector3(0f, 285.566f, 0f);
		rotation[79]= new Vector3(0f, 305.1924f, 0f);
		rotation[80]= new Vector3(0f, 84.80715f, 0f);
		rotation[81]= new Vector3(0f, 84.80715f, 0f);
		rotation[82]= new Vector3(0f, 68.7848f, 0f);
		rotation[83]= new Vector3(0f, 68.7848f, 0f);
		rotation[84]= new Vector3(0f, 68.7848f, 0f);
		rotation[85]= new Vector3(0f, 335.628f, 0f);
		rotation[86]= new Vector3(0f, 335.6287f, 0f);
		rotation[87]= new Vector3(0f, 244.7279f, 0f);
		rotation[88]= new Vector3(0f, 267.1328f, 0f);
		rotation[89]= new Vector3(0f, 314.7088f, 0f);
		rotation[90]= new Vector3(0f, 83.79271f, 0f);
		rotation[91]= new Vector3(0f, 77.85103f, 0f);
		rotation[92]= new Vector3(0f, 115.6688f, 0f);
		rotation[93]= new Vector3(0f, 273.3904f, 0f);
		rotation[94]= new Vector3(0f, 273.3904f, 0f);
		rotation[95]= new Vector3(0f, 273.3904f, 0f);
		rotation[96]= new Vector3(0f, 182.7504f, 0f);
		rotation[97]= new Vector3(0f, 164.145f, 0f);
		rotation[98]= new Vector3(0f, 164.145f, 0f);
		rotation[99]= new Vector3(0f, 300.4937f, 0f);
		rotation[100]= new Vector3(0f, 11.9138f, 0f);
		rotation[101]= new Vector3(0f, 168.8607f, 0f);
		rotation[102]= new Vector3(0f, 329.7986f, 0f);
		rotation[103]= new Vector3(0f, 52.87851f, 0f);
		rotation[104]= new Vector3(0f, 0.6087784f, 0f);
		rotation[105]= new Vector3(0f, 203.5144f, 0f);
		rotation[106]= new Vector3(0f, 201.0005f, 0f);
		rotation[107]= new Vector3(0f, 136.5575f, 0f);
		rotation[108]= new Vector3(0f, 90.3f, 0f);
		rotation[109]= new Vector3(0f, 90.3f, 0f);
		rotation[110]= new Vector3(0f, 124.2981f, 0f);
		rotation[111]= new Vector3(0f, 183.994f, 0f);
		rotation[112]= new Vector3(0f, 164.8134f, 0f);
		rotation[113]= new Vector3(0f, 164.8134f, 0f);
		rotation[114]= new Vector3(0f, 339.6716f, 0f);
		rotation[115]= new Vector3(0f, 251.8644f, 0f);
		rotation[116]= new Vector3(0f, 89.53056f, 0f);
		rotation[117]= new Vector3(0f, 89.53056f, 0f);
		rotation[118]= new Vector3(0f, 288.6412f, 0f);
		rotation[119]= new Vector3(0f, 257.6196f, 0f);
		rotation[120]= new Vector3(0f, 162.3887f, 0f);
		rotation[121]= new Vector3(0f, 250.2047f, 0f);
		rotation[122]= new Vector3(0f, 78.54397f, 0f);
		rotation[123]= new Vector3(0f, 275.5267f, 0f);
		rotation[124]= new Vector3(0f, 275.5267f, 0f);
	}

}
