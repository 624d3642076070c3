/*
 * Relays the events of an infected-mode round between players over Unity networking. Each public
 * send method wraps a player's network id, plus some flags, in a small message and sends it
 * through the client to the server. OnServerGetData reads it and rebroadcasts it under the same
 * type to every client. OnClientGetData then searches all objects tagged "car" and applies the
 * event to the matching car's InfectedPlayer and to the shared InfectedUI. Start must run before
 * any send, because it finds the network manager and UI and registers both handler sets.
 */
using UnityEngine;
using UnityEngine.Networking;

public class InfectedNetworkMessages  : MonoBehaviour {

	private MyNetworkManager network;
	private InfectedUI uiControl;
	/// <summary>
	/// The same id is used to send a message, to relay it on the server and to handle it on the
	/// client, so each nested message class is read back only under the type it was sent with.
	/// </summary>
	private short msgJoinGame = 65;
	private short msgInfectPlayer = 66;
	private short msgStartGame = 67;
	private short msgSyncData = 68;
	private short msgLeaveInfected = 69;



	// Use this for initialization
	void Start () {
		network = GameObject.FindGameObjectWithTag("networkstation").GetComponent<MyNetworkManager>();
		uiControl = GameObject.FindGameObjectWithTag ("infectedUI").GetComponent<InfectedUI>();

		// All five types share one client handler, which branches on msg.msgType.
		network.client.RegisterHandler (msgJoinGame, OnClientGetData);
		network.client.RegisterHandler (msgInfectPlayer, OnClientGetData);
		network.client.RegisterHandler (msgStartGame, OnClientGetData);
		network.client.RegisterHandler (msgSyncData, OnClientGetData);
		network.client.RegisterHandler (msgLeaveInfected, OnClientGetData);

		// NetworkServer handlers only fire on a machine that is running the server, where they
		// feed the relay below.
		NetworkServer.RegisterHandler (msgJoinGame, OnServerGetData);
		NetworkServer.RegisterHandler (msgInfectPlayer, OnServerGetData);
		NetworkServer.RegisterHandler (msgStartGame, OnServerGetData);
		NetworkServer.RegisterHandler (msgSyncData, OnServerGetData);
		NetworkServer.RegisterHandler (msgLeaveInfected, OnServerGetData);
	}
	
	/// <summary>
	/// Every client overwrites the matching car's isInGame, isHost and isStarted with these values;
	/// a true stargame also disables the infected-mode box collider on arrival.
	/// </summary>
	public void SyncDataPlayer(NetworkInstanceId nId, bool game, bool host, bool stargame){
		SyncData sync = new SyncData (nId, game, host, stargame);
		network.client.Send (msgSyncData, sync);
	}

	/// <summary>
	/// The receiving branch reads pd and gameStatus but uses neither; it starts every car already
	/// marked in-game.
	/// </summary>
	public void startTheGame(NetworkInstanceId pd, bool  gameStatus){
		StartInfectedGame start = new StartInfectedGame (pd, gameStatus);
		network.client.Send (msgStartGame, start);
	}

	public void joinGame(NetworkInstanceId playerID){
		JoinGame join = new JoinGame (playerID);
		network.client.Send (msgJoinGame, join);
	}

	public void infectPlayer(NetworkInstanceId playerID){
		InfectPlayer infected = new InfectPlayer (playerID);
		network.client.Send (msgInfectPlayer, infected);
	}

	public void leaveInfectedGame(NetworkInstanceId p){
		LeaveInfected leave = new LeaveInfected (p);
		network.client.Send (msgLeaveInfected, leave);
	}



	/// <summary>
	/// Reads the body as the class matching its type and echoes it to all clients, sender included,
	/// so the sending client applies its own action only when the echo arrives.
	/// </summary>
	void OnServerGetData(NetworkMessage msg){
		if (msg.msgType == msgJoinGame) {
			
			JoinGame nMessage = msg.ReadMessage <JoinGame>();
			NetworkServer.SendToAll(msgJoinGame, nMessage);
		}
		if (msg.msgType == msgInfectPlayer) {
			
			InfectPlayer nMessage = msg.ReadMessage <InfectPlayer>();
			NetworkServer.SendToAll(msgInfectPlayer, nMessage);
		}
		if (msg.msgType == msgStartGame) {
			
			StartInfectedGame nMessage = msg.ReadMessage <StartInfectedGame>();
			NetworkServer.SendToAll(msgStartGame, nMessage);
		}
		if (msg.msgType == msgSyncData) {
			
			SyncData nMessage = msg.ReadMessage <SyncData>();
			NetworkServer.SendToAll(msgSyncData, nMessage);
		}
		if (msg.msgType == msgLeaveInfected) {
			
			LeaveInfected nMessage = msg.ReadMessage <LeaveInfected>();
			NetworkServer.SendToAll(msgLeaveInfected, nMessage);
		}

		
	}
	
	void OnClientGetData(NetworkMessage msg){

		// The car list is gathered once per message; every branch expects each car to carry
		// InfectedPlayer and PlayerInfoOnline.
		GameObject[] car = GameObject.FindGameObjectsWithTag("car");

		if (msg.msgType == msgJoinGame) {
			// The joiner becomes host only if no car reports isHost. Example: A joins with no host
			// and gets joinTheGame(true, true); B joins later, sees A's isHost and gets (true,
			// false).
			bool isThereHost = false;

			JoinGame nMessage = msg.ReadMessage <JoinGame>();

			for(int i = 0; i < car.Length; i++){
				if(car[i].GetComponent<InfectedPlayer>().getIsHost()){
					isThereHost = true;
				}
			}

			for(int i = 0; i < car.Length; i++){
				if(nMessage.player == car[i].GetComponent<PlayerInfoOnline>().netId){
					if(isThereHost){
						car[i].GetComponent<InfectedPlayer>().joinTheGame(true, false);
					}
					else if(!isThereHost){
						car[i].GetComponent<InfectedPlayer>().joinTheGame(true, true);
					}
					uiControl.updateList();
				}
			}
		}

		if (msg.msgType == msgInfectPlayer) {
			
			InfectPlayer nMessage = msg.ReadMessage <InfectPlayer>();
			for(int i = 0; i < car.Length; i++){
				if(nMessage.player == car[i].GetComponent<PlayerInfoOnline>().netId){
					car[i].GetComponent<InfectedPlayer>().InfectPlayer();
					// Marks the infected player's floating name label red on this client.
					car[i].transform.Find("CenterOffMass/CameraFollow/PlayerName/Name").GetComponent<TextMesh>().color = Color.red;
					uiControl.updateList();
				}
				// Runs for every car, not just the infected one, so the all-infected check, and
				// possibly its refresh command, runs once per car on each infection.
				car[i].GetComponent<InfectedPlayer>().checkIfAllPlayersInfecter();
			}
		}

		if (msg.msgType == msgStartGame) {

			StartInfectedGame nMessage = msg.ReadMessage <StartInfectedGame>();

			for(int i = 0; i < car.Length; i++){
				// StartTheGame itself acts only when the local car is in game.
				if(car[i].GetComponent<InfectedPlayer>().getIsInGame()){
					car[i].GetComponent<InfectedPlayer>().StartTheGame();
					car[i].GetComponent<InfectedPlayer>().isStarted = true;
				}
				// Sits inside the loop, so it repeats once per car; with no cars the collider is
				// left as it was.
				GameObject.FindGameObjectWithTag("infectedmode").GetComponent<BoxCollider>().enabled = false;
			}
		}

		if (msg.msgType == msgSyncData) {

			SyncData nMessage = msg.ReadMessage <SyncData>();

			for(int i = 0; i < car.Length; i++){
				// Writes the flags directly instead of calling joinTheGame; isInfected is not part
				// of this message.
				if(car[i].GetComponent<PlayerInfoOnline>().netId == nMessage.idPlayer){
					car[i].GetComponent<InfectedPlayer>().isInGame = nMessage.isInGame;
					car[i].GetComponent<InfectedPlayer>().isHost = nMessage.isHost;
					car[i].GetComponent<InfectedPlayer>().isStarted = nMessage.isStarted;

					if(nMessage.isStarted){
						GameObject.FindGameObjectWithTag("infectedmode").GetComponent<BoxCollider>().enabled = false;
					}
				}
			}

		}

		if (msg.msgType == msgLeaveInfected) {
			
			LeaveInfected nMessage = msg.ReadMessage <LeaveInfected>();

			// Counts cars still in game after the leaver's flags are cleared; as a byte it wraps
			// to 0 past 255.
			byte isThere = 0;

			for(int i = 0; i < car.Length; i++){
				if(car[i].GetComponent<PlayerInfoOnline>().netId == nMessage.player){

					car[i].GetComponent<InfectedPlayer>().isHost = false;
					car[i].GetComponent<InfectedPlayer>().isInfected = false;
					car[i].GetComponent<InfectedPlayer>().isInGame = false;
					car[i].GetComponent<InfectedPlayer>().isStarted = false;
					car[i].GetComponent<InfectedPlayer>().leaveInfected();

				}

				if(car[i].GetComponent<InfectedPlayer>().isInGame){
					isThere++;
				}
			}
			// With nobody left in game, the UI resets the infected-mode entry collider.
			if(isThere == 0){
				uiControl.resetColliderInfected();
			}

			uiControl.updateList();
		}
	}


	/// <summary>
	/// Each message class needs the parameterless constructor so ReadMessage can create it before
	/// calling Deserialize, which must read fields in the order Serialize writes them.
	/// </summary>
	private class JoinGame : MessageBase{
		public NetworkInstanceId player;

		public JoinGame (NetworkInstanceId id){
			player = id;
		}

		public JoinGame(){}

		public override void Serialize (NetworkWriter writer){
			writer.Write(player);
		}

		public override void Deserialize (NetworkReader reader){
			player = reader.ReadNetworkId();
		}
	}

	private class InfectPlayer : MessageBase{
		public NetworkInstanceId player;
		
		public InfectPlayer (NetworkInstanceId id){
			player = id;
		}
		
		public InfectPlayer(){}
		
		public override void Serialize (NetworkWriter writer){
			writer.Write(player);
		}
		
		public override void Deserialize (NetworkReader reader){
			player = reader.ReadNetworkId();
		}
	}

	private class StartInfectedGame : MessageBase{
		public NetworkInstanceId playerId;
		public bool isStarted;
		
		public StartInfectedGame (NetworkInstanceId pid, bool check){
			playerId = pid;
			isStarted = check;
		}
		
		public StartInfectedGame(){}
		
		/// <summary>
		/// Written as id then bool, and Deserialize reads them back in that same order.
		/// </summary>
		public override void Serialize (NetworkWriter writer){
			writer.Write(playerId);
			writer.Write(isStarted);
		}
		
		public override void Deserialize (NetworkReader reader){
			playerId = reader.ReadNetworkId();
			isStarted = reader.ReadBoolean();
		}
	}

	private class SyncData : MessageBase{
		public NetworkInstanceId idPlayer;
		public bool isInGame;
		public bool isHost;
		public bool isStarted;
		
		public SyncData (NetworkInstanceId  id, bool setingame, bool setinhost, bool started){
			idPlayer = id;
			isInGame = setingame;
			isHost = setinhost;
			isStarted = started;
		}
		
		public SyncData(){}
		
		/// <summary>
		/// Four fields in a fixed order: id, then in-game, host and started flags.
		/// </summary>
		public override void Serialize (NetworkWriter writer){
			writer.Write(idPlayer);
			writer.Write(isInGame);
			writer.Write(isHost);
			writer.Write(isStarted);
		}
		
		public override void Deserialize (NetworkReader reader){
			idPlayer = reader.ReadNetworkId();
			isInGame = reader.ReadBoolean();
			isHost = reader.ReadBoolean();
			isStarted = reader.ReadBoolean();
		}
	}

	private class LeaveInfected : MessageBase{
		public NetworkInstanceId player;

		public LeaveInfected (NetworkInstanceId playerID){
			player = playerID;
		}

		public LeaveInfected(){}

		public override void Serialize (NetworkWriter writer){
			writer.Write(player);
		}

		public override void Deserialize (NetworkReader reader){
			player = reader.ReadNetworkId();
		}
	}


}
