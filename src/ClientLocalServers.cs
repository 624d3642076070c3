/*
 * Gathers LAN broadcasts heard through Unity's NetworkDiscovery into parallel 14-slot arrays,
 * keeping each sender address and its broadcast data at the same index. findLocalPlayers clears
 * the list and restarts listening as a client.
 */
using UnityEngine.Networking;
using UnityEngine;


public class ClientLocalServers : NetworkDiscovery{

	public int counter=0;
	bool exists=false;
	public string [] addreses = new string [14];
	public string [] names = new string [14];

	void Awake (){
		InvokeRepeating ("resetData", 1, 5);  //each 5 secs resets the data set
	}

	void resetData(){
		for (int i = 0; i < addreses.Length; i++) {
			counter = 0;
			addreses[i] = string.Empty;
			exists=false;
		}
	}

	public void findLocalPlayers(){
		resetData ();
		StopBroadcast ();
		Initialize ();
		StartAsClient ();
	}


	public override void OnReceivedBroadcast(string fromAddress, string data) {
		exists=false;
		for (int i = 0; i < addreses.Length; i++) {
			
			if(addreses[i].CompareTo(fromAddress)==0){
				exists=true;
			}
		}
		
		// An address is stored only if it has not been seen yet and a slot is still free; once all
		// 14 are filled, new senders are dropped.
		if(!exists && counter < addreses.Length){
			addreses[counter]=fromAddress;
			names[counter] = data;
			counter++;
			exists=false;
		}
	}
}
