/*
 * Runs the networked battle session. It connects to Photon, or uses an offline one-player room in
 * tutorial mode, joins or creates a room and spawns the local ship; on the master client it also
 * builds the map, seeds AI ships and keeps adding them. A round ends when the master broadcasts
 * mapEnd; after the restart wait, ChangeMap broadcasts GetShipsReadyForNextMap, which rebuilds the
 * map and runs OnJoinedRoom again to respawn everyone. Players who join late get the map, the
 * timer and the ship stats sent to them directly. checkPing shows latency every second, and a
 * master whose ping goes above 999 hands the master role to the next player.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class PhotonController : Photon.MonoBehaviour {

	public bool IsTutorial;
	public Transform TutorialSpawnPoint;

	public static bool IS_TUTORIAL = false;

	/// <summary>
	/// Set false while ping is above 999 and while the map is restarting. Set true by checkPing
	/// when ping is acceptable, and forced true in the tutorial.
	/// </summary>
	public static bool IS_CONNECTION_OK;

	/// <summary>
	/// Replaced with a new empty list in every Awake. The master counts AI ships in it and removes
	/// entries from it.
	/// </summary>
	public static List<GameObject> ALL_SHIPS;

	public static GameObject MY_SHIP;

	public static string MY_SHIP_NAME;

	public int SpawnTime;

	public Text PhotonMsg;

	private UI_Battle ui_Battle;

	private BattleMap battleMap;

	public AudioSource MapEndSound;

	private bool isSwitchMasterSent;
	/// <summary>
	/// Acts as a row multiplier for the parking spot of each new AI ship. It is incremented after
	/// every creation, so AI ships created on this client never start at the same position.
	/// </summary>
	private int aiYPosition = 1;

	private void Awake()
	{
		IS_TUTORIAL = IsTutorial;
		
		ALL_SHIPS = new List<GameObject>();
		
		ui_Battle = GetComponent<UI_Battle>();
		battleMap = GetComponent<BattleMap>();

		MY_SHIP_NAME = PlayerStats.IME;
		// A placeholder or empty name becomes GUEST_ plus a number from 100000 to 999999; the
		// integer Random.Range excludes its upper bound.
		if(MY_SHIP_NAME.ToUpper() == "TAP TO ENTER YOUR NAME" || MY_SHIP_NAME == string.Empty)
		{
			MY_SHIP_NAME = "GUEST_" + UnityEngine.Random.Range(100000, 1000000).ToString();
		}
		GameObject.Find("MyName").GetComponent<Text>().text = MY_SHIP_NAME;
	}
	
	private void Start()
	{
		Application.targetFrameRate = 0;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// The tutorial never contacts a server: offline mode lets the room creation in
		// OnJoinedLobby go ahead locally, and the spawn delay is set to one second.
		if(IS_TUTORIAL)
		{
			SpawnTime = 1;
			IS_CONNECTION_OK = true;
			PhotonNetwork.offlineMode = true;
			
			OnJoinedLobby();
		}
		else
		{
			StartPhotonGame();
		}
	}
	
	private void OnApplicationQuit()
	{
		PhotonNetwork.Disconnect();
	}
	
	private void OnApplicationPause(bool pause)
	{
		// Pausing drops the connection, and resuming runs Start again, which reconnects or
		// rebuilds the offline room.
		if(pause)
			PhotonNetwork.Disconnect();
		else
			Start();
	}
	
	public void StartPhotonGame()
	{
		print("startPhotonGame");
		
		PhotonMsg.gameObject.SetActive(true);
		
		// Photon keeps clients with different version strings in separate rooms.
		PhotonNetwork.ConnectUsingSettings("ShipWar1.5");
	}
	
	private void OnJoinedLobby()
	{
		print("onJoinLoby");
		if(IS_TUTORIAL)
		{
			RoomOptions roomOptions = new RoomOptions();
			roomOptions.maxPlayers = 1;
			roomOptions.isVisible = false;
			
			// The tutorial room holds one player and is hidden from random matchmaking.
			PhotonNetwork.CreateRoom(null, roomOptions, null);
		}
		else
		{
			print("joinRandomRoom");
			PhotonNetwork.JoinRandomRoom();
			
			showPhotonInfoMsg("CONNECTED TO THE SERVER", -1);
		}
	}
	
	/// <summary>
	/// When no room can be joined, a new room for up to 10 players is created, and this client
	/// becomes its master.
	/// </summary>
	private void OnPhotonRandomJoinFailed()
	{
		print("OnPhotonRandomJoinFailed");
		RoomOptions roomOptions = new RoomOptions();
		roomOptions.maxPlayers = 10;
		PhotonNetwork.CreateRoom(null, roomOptions, null);

		showPhotonInfoMsg("JOINING BATTLE", -1);
	}

	private void OnJoinedRoom()
	{
		print("onJoinRoom");

		// This method runs on the first join and again at the start of every new round. Stopping
		// all coroutines first cancels any pending spawn, ping or AI loops before they are started
		// again.
		StopAllCoroutines();
		showPhotonInfoMsg(string.Empty,0);
		if(!IS_TUTORIAL)
		{
			ui_Battle.ShowGameInfoPnl(true);
		}

		GetComponent<Tips>().TipsTxt.gameObject.SetActive(false);

		if(PhotonNetwork.isMasterClient && !IS_TUTORIAL)
		{
			// On the first join the master picks a random map, sets a round length of 60 to 599
			// seconds and seeds AI ships. During a restart the map comes from
			// GetShipsReadyForNextMap instead.
			if(!battleMap.IsMapRestarting)
			{
				battleMap.CreateRandomMap();
				battleMap.StartMapTimer(DateTime.UtcNow.AddSeconds(UnityEngine.Random.Range(60,600)));

				fillTheRoomWithAiShips();
			}

			// Starting and stopping the coroutine by name keeps at most one AI spawn loop running.
			StopCoroutine("spawnAiShips");
			StartCoroutine("spawnAiShips");
		}

		if(!IS_TUTORIAL)
		{
			StartCoroutine(checkPing());
		}
		
		StartSpawnShip(SpawnTime);
	}
	
	public void StartSpawnShip(float respawnTime)
	{
		StartCoroutine(spawnShip(respawnTime));
	}

	private IEnumerator spawnShip(float respanwTime)
	{
		// The first call creates this player's networked ship from the saved prefab name (default
		// "Etruscan"), parking it 100 units below the origin per player ID, then waits and
		// respawns it. Later calls only wait and respawn.
		if(MY_SHIP == null)
		{
			MY_SHIP = PhotonNetwork.Instantiate(
				SecurePlayerPrefs.GetString("TrenutniBrod","Etruscan"),
				new Vector3(0,-100*PhotonNetwork.player.ID), Quaternion.identity,0);
			MY_SHIP.GetComponent<ShipGameStats>().SetMyName(MY_SHIP_NAME);

			yield return new WaitForSeconds(respanwTime);

			if(!IS_TUTORIAL)
			{
				MY_SHIP.GetComponent<ShipController>().RespawnShip(battleMap.GetEmtySpawnPoint());
			}
			else
			{
				MY_SHIP.GetComponent<ShipController>().RespawnShip(TutorialSpawnPoint);
			}
		}
		else
		{
			yield return new WaitForSeconds(respanwTime);

			if(battleMap.IsMapRestarting)
			{
				// During a restart, humans get spawn spots by the rank of their player ID. For
				// example, with IDs 3, 7 and 12, player 7 gets SpawnPlaces[1], so each human lands
				// on a different spot.
				List<int> tempList = new List<int>();
				foreach(PhotonPlayer player in PhotonNetwork.playerList)
				{
					tempList.Add(player.ID);
				}

				tempList.Sort();

				int spawnIndex = -1;
				for(int i=0;i<tempList.Count;i++)
				{
					if(PhotonNetwork.player.ID == tempList[i])
					{
						spawnIndex = i;
						break;
					}
				}

				MY_SHIP.GetComponent<ShipController>().RespawnShip(battleMap.SpawnPlaces[spawnIndex]);

				// Clearing the flag here ends the restart phase for this client.
				battleMap.IsMapRestarting = false;
			}
			else if(!IS_TUTORIAL)
			{
				MY_SHIP.GetComponent<ShipController>().RespawnShip(battleMap.GetEmtySpawnPoint());
			}
			else
			{
				MY_SHIP.GetComponent<ShipController>().RespawnShip(TutorialSpawnPoint);
			}
		}
		ui_Battle.ShowGameInfoPnl(false);
		ui_Battle.ShowBattleButtons(true);
	}
	
	/// <summary>
	/// Adds 4 to 8 AI ships with made-up scores that grow with the time already played, so a newly
	/// opened room looks like a match in progress.
	/// </summary>
	private void fillTheRoomWithAiShips()
	{
		int totalAiToFillTheRoom = UnityEngine.Random.Range(4,9);
		int timeLeftIn_Sec = (int)(battleMap.MapTime - DateTime.UtcNow).TotalSeconds;
		for(int i=0;i<totalAiToFillTheRoom;i++)
		{
			GameObject newAi = createRandomAiShip();
			ShipGameStats sgs = newAi.GetComponent<ShipGameStats>();
			sgs.SetMyName("GUEST_" + UnityEngine.Random.Range(100000, 1000000).ToString());
			// Worked example with 300 seconds left: 300/60 is 5 by integer division, and
			// (10-5)*0.5 is 2.5, which RoundToInt turns into 2 (halves round to even). Ship i adds
			// Random.Range(0,i), which is 0 for the first ship.
			int kills = UnityEngine.Random.Range(0, i) + Mathf.RoundToInt((10 - Mathf.RoundToInt(timeLeftIn_Sec/60)) * 0.5f);
			sgs.Kills = kills;
			sgs.Deaths = UnityEngine.Random.Range(0, (1 + i)) + Mathf.RoundToInt((10 - Mathf.RoundToInt(timeLeftIn_Sec/60)) * 0.5f);
			// Points are 50 per kill plus 0 to 45 in steps of 5.
			sgs.AddPoints((kills * 50) + UnityEngine.Random.Range(0, 10) * 5);

			newAi.GetComponent<ShipController>().RespawnShip(battleMap.GetEmtySpawnPoint());
		}
	}

	/// <summary>
	/// This loop runs only on the master: after 10 seconds, and then every 1 to 9 seconds, it adds
	/// one AI ship while AI ships plus human players number fewer than 9. It ends once this client
	/// is no longer master.
	/// </summary>
	private IEnumerator spawnAiShips()
	{
		yield return new WaitForSeconds(10);
		while(PhotonNetwork.isMasterClient)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(1,10));
			yield return null;

			int aiShipsCount = 0;
			for(int i=0;i<ALL_SHIPS.Count;i++)
			{
				if(ALL_SHIPS[i].GetComponent<ShipController>().IsAi)
				{
					aiShipsCount++;
				}
			}

			if((aiShipsCount + PhotonNetwork.playerList.Length) < 9)
			{
				GameObject aiShip = createRandomAiShip();
				yield return null;

				ShipGameStats sgs = aiShip.GetComponent<ShipGameStats>();
				sgs.SetMyName("GUEST_" + UnityEngine.Random.Range(100000, 1000000).ToString());
				aiShip.GetComponent<ShipController>().RespawnShip(battleMap.GetEmtySpawnPoint());
			}
		}
	}

	/// <summary>
	/// A roll from 1 to 100 picks the hull: 95–100 Black Pearl, 90–94 Hms Surprise, 80–89 Nina,
	/// 65–79 Chinese Junk, 40–64 Greek Scout, and the rest Etruscan. Rarer hulls get higher stat
	/// ranges. Scene objects belong to the room and are controlled by the master client.
	/// </summary>
	private GameObject createRandomAiShip()
	{
		GameObject aiShip;
		
		// The parking spot is 100 units along x per view ID and 100 units down per ship created,
		// until RespawnShip moves the ship.
		Vector3 pos = new Vector3(photonView.viewID*100, aiYPosition*-100, 0);
		int rand = UnityEngine.Random.Range(1,101);
		
		if(rand >= 95)
		{
			aiShip = PhotonNetwork.InstantiateSceneObject("AI_Black_Pearl",pos,Quaternion.identity,0,null);
			setUpAiShipStats(aiShip, 6, 11);
		}
		else if(rand >= 90)
		{
			aiShip = PhotonNetwork.InstantiateSceneObject("AI_Hms_Surprise",pos,Quaternion.identity,0,null);
			setUpAiShipStats(aiShip, 5, 11);
		}
		else if(rand >= 80)
		{
			aiShip = PhotonNetwork.InstantiateSceneObject("AI_Nina",pos,Quaternion.identity,0,null);
			setUpAiShipStats(aiShip, 4, 7);
		}
		else if(rand >= 65)
		{
			aiShip = PhotonNetwork.InstantiateSceneObject("AI_Chinese_Junk",pos,Quaternion.identity,0,null);
			setUpAiShipStats(aiShip, 3, 7);
		}
		else if(rand >= 40)
		{
			aiShip = PhotonNetwork.InstantiateSceneObject("AI_Greek_Scout",pos,Quaternion.identity,0,null);
			setUpAiShipStats(aiShip, 1, 5);
		}
		else 
		{
			aiShip = PhotonNetwork.InstantiateSceneObject("AI_Etruscan",pos,Quaternion.identity,0,null);
			setUpAiShipStats(aiShip, 0, 3);
		}
		
		aiYPosition++;
		
		return aiShip;
	}

	public void RespawnAiShip(float respawnTime, GameObject ship)
	{
		StartCoroutine(respawnAiShip(respawnTime, ship));
	}
	
	private IEnumerator respawnAiShip(float respawnTime, GameObject ship)
	{
		yield return new WaitForSeconds(respawnTime);
		
		// The ship may have been destroyed during the wait. In the tutorial, a destroyed ship is
		// reported to Tutorial and removed instead of respawned.
		if(ship)
		{
			if(IS_TUTORIAL)
			{
				GetComponent<Tutorial>().ShipDestroyed(ship);
				Destroy(ship);
			}
			else
			{
				ship.GetComponent<ShipController>().RespawnShip(battleMap.GetEmtySpawnPoint());
			}
		}
	}
	
	private void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		// When the ships already tracked plus the newcomer reach 10, the master destroys the first
		// AI ship to make room. It then sends the map, the remaining time and the AI stats to the
		// newcomer only.
		if(PhotonNetwork.isMasterClient)
		{
			if((ALL_SHIPS.Count + 1) >= 10)
			{
				for(int i=0;i<ALL_SHIPS.Count;i++)
				{
					if(ALL_SHIPS[i].GetComponent<ShipController>().IsAi)
					{
						PhotonNetwork.Destroy(ALL_SHIPS[i]);
						ALL_SHIPS.RemoveAt(i);
						break;
					}
				}
			}

			photonView.RpcSecure("updateMapAndTime",newPlayer,true,battleMap.MapsIndex, battleMap.GetMapTimeInSeconds());

			foreach(GameObject ship in ALL_SHIPS)
			{
				ShipController sc = ship.GetComponent<ShipController>();
				if(sc.IsAi)
				{
					ship.GetComponent<ShipGameStats>().sendMyStats(newPlayer);

					if(ship.activeSelf)
					{
						sc.SendMyShipStats(newPlayer);
					}
				}
			}
		}

		// Every client, not just the master, sends its own ship's state to the newcomer.
		if(MY_SHIP.gameObject.activeSelf)
		{
			MY_SHIP.GetComponent<ShipController>().SendMyShipStats(newPlayer);
		}

		MY_SHIP.GetComponent<ShipGameStats>().sendMyStats(newPlayer);

		if(PhotonNetwork.isMasterClient && battleMap.IsMapRestarting)
		{
			// A newcomer who arrives during a restart is told how long the countdown has left.
			photonView.RpcSecure("mapEnd",newPlayer,true, battleMap.GetMapTimeInSeconds());
		}
	}
	
	[PunRPC]
	private void updateMapAndTime(int mapIndex, int totalSeconds)
	{
		battleMap.CreateMap(mapIndex);

		// The timer is rebuilt from local UtcNow, so it matches the master only to within message
		// delay.
		battleMap.StartMapTimer(DateTime.UtcNow.AddSeconds(totalSeconds));
	}
	
	/// <summary>
	/// A new master resumes the duties of the current phase. If the restart countdown has expired,
	/// it starts the next map; if a round is running, it restarts AI spawning; if round time has
	/// run out, it begins the restart and broadcasts mapEnd.
	/// </summary>
	private void OnMasterClientSwitched(PhotonPlayer newMasterClient)
	{
		print("master switched " + PhotonNetwork.isMasterClient);

		// Resetting this flag lets checkPing hand off the master role again later.
		isSwitchMasterSent = false;

		if(PhotonNetwork.isMasterClient)
		{
			if(battleMap.IsMapRestarting)
			{
				if(battleMap.MapNextTimeLeft.TotalSeconds <= 0)
				{
					ChangeMap();
				}
			}
			else if(battleMap.MapTimeLeft.TotalSeconds > 0)
			{
				StopCoroutine("spawnAiShips");
				StartCoroutine("spawnAiShips");
			}
			else
			{
				battleMap.SetMapTime(DateTime.UtcNow.AddSeconds(battleMap.RestartMapTimeInSeconds));				
				photonView.RpcSecure("mapEnd", PhotonTargets.AllViaServer, true, battleMap.GetMapTimeInSeconds());
			}
		}
	}
	
	private void OnDisconnectedFromPhoton()
	{
		Camera.main.transform.parent = null;
		showPhotonInfoMsg("DISCONNECTED",5);
	}

	private void OnPhotonMaxCccuReached()
	{
		showPhotonInfoMsg("SERVER IS FULL",5);
	}

	//check for a disconnected plyers (good for poor cheking)
	private IEnumerator checkPing()
	{
		while(PhotonNetwork.connected)
		{
			int ping = PhotonNetwork.GetPing();
			if(ping > 999)
			{
				ui_Battle.PingIsToHigh.SetActive(true);
				
				IS_CONNECTION_OK = false;

				if(PhotonNetwork.isMasterClient && !isSwitchMasterSent && PhotonNetwork.otherPlayers.Length > 0)
				{
					isSwitchMasterSent = true;
					
					// The next master is the player after this one in playerList, wrapping around:
					// with [A, me, C] it picks C, and with [A, B, me] it picks A. If this client
					// is not found, otherPlayers[0] is used.
					PhotonPlayer newMaster = PhotonNetwork.otherPlayers[0];
					for(int i=0;i<PhotonNetwork.playerList.Length;i++)
					{
						if(PhotonNetwork.playerList[i] == PhotonNetwork.player)
						{
							if((i+1) >= PhotonNetwork.playerList.Length)
							{
								newMaster = PhotonNetwork.playerList[0];
							}
							else
							{
								newMaster = PhotonNetwork.playerList[i+1];
							}
							break;
						}
					}
					print(PhotonNetwork.player.ID + "   " + newMaster.ID);
					if(PhotonNetwork.SetMasterClient(newMaster))
					{
						// Once the handoff succeeds, every ship with an AI component has its
						// MapEnd called.
						foreach(GameObject ship in ALL_SHIPS)
						{
							if(ship.GetComponent<AI>())
							{
								ship.GetComponent<AI>().MapEnd();
								print("stopAI");
							}
						}
					}
				}
			}
			else
			{
				ui_Battle.PingIsToHigh.SetActive(false);
				IS_CONNECTION_OK = true;
			}

			// The colour shades from green at 0 ms to red at 1000 ms; a ping of 250 gives (0.25,
			// 0.75, 0).
			ui_Battle.PhotonPing.color = new Color(ping/1000f,1-ping/1000f,0);
			ui_Battle.PhotonPing.text = ping.ToString();
			
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Only the master starts the end of a round. Sending via the server makes every client, the
	/// master included, run mapEnd.
	/// </summary>
	public void MapEnd()
	{
		if(PhotonNetwork.isMasterClient)
		{
			battleMap.SetMapTime(DateTime.UtcNow.AddSeconds(battleMap.RestartMapTimeInSeconds));
			photonView.RpcSecure("mapEnd", PhotonTargets.AllViaServer, true, battleMap.GetMapTimeInSeconds());
		}
	}

	[PunRPC]
	private void mapEnd(int nextMapTimeSeconds)
	{
		MapEndSound.Play();

		battleMap.IsMapRestarting = true;
		
		for(int j=0;j<ALL_SHIPS.Count;j++)
		{
			ALL_SHIPS[j].GetComponent<ShipController>().MapEnd();
		}
		
		ui_Battle.ShowNextMapTime();
		
		MY_SHIP.GetComponent<ShipGameStats>().ShowGameStats();

		// Stopping all coroutines halts AI spawning and the ping check until OnJoinedRoom restarts
		// them.
		StopAllCoroutines();

		IS_CONNECTION_OK = false;

		battleMap.StartNextMap(DateTime.UtcNow.AddSeconds(nextMapTimeSeconds));
	}

	/// <summary>
	/// The master picks the next map index once and broadcasts it, so every client builds the same
	/// map.
	/// </summary>
	public void ChangeMap()
	{
		if(PhotonNetwork.isMasterClient)
		{
			photonView.RpcSecure("GetShipsReadyForNextMap",PhotonTargets.AllViaServer, true, battleMap.GetNextMapIndex());
		}
	}

	[PunRPC]
	public void GetShipsReadyForNextMap(int mapIndex)
	{
		battleMap.CreateMap(mapIndex);
		battleMap.StartMapTimer(DateTime.UtcNow.AddSeconds(battleMap.MapTimeInSeconds));
		
		MY_SHIP.GetComponent<ShipGameStats>().ResetStats();
		
		// With a zero spawn delay and IsMapRestarting still true, OnJoinedRoom respawns ships at
		// once. spawnShip then uses the rank-based spots, and the master skips creating a random
		// map.
		SpawnTime = 0;
		OnJoinedRoom();
		
		if(PhotonNetwork.isMasterClient)
		{
			// AI ships take the spawn places after the human slots; with 3 players, AI ships use
			// indices 3, 4, 5 and so on.
			int SpawnPlace = PhotonNetwork.playerList.Length;
			for(int i=0;i<ALL_SHIPS.Count;i++)
			{
				if(ALL_SHIPS[i].GetComponent<ShipController>().IsAi)
				{										
					ALL_SHIPS[i].GetComponent<ShipGameStats>().ResetStats();
					ALL_SHIPS[i].GetComponent<ShipController>().RespawnShip(battleMap.SpawnPlaces[SpawnPlace]);
					SpawnPlace++;
				}
			}
		}
	}
	
	private void showPhotonInfoMsg(string msg, float shownTime)
	{
		PhotonMsg.transform.parent.gameObject.SetActive(true);
		PhotonMsg.text = msg;
		// Cancelling the earlier scheduled hide stops it from cutting the new message short. A
		// negative shownTime keeps the message up until it is replaced.
		CancelInvoke("deletePhotonMsg");
		if(shownTime >= 0)
		{
			Invoke("deletePhotonMsg",shownTime);
		}
	}
	
	private void deletePhotonMsg()
	{
		PhotonMsg.text = string.Empty;
		PhotonMsg.transform.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Each stat takes its own roll from minUpdates to maxUpdates-1. For a roll of 4: speed is
	/// (4+20)/3.6 ≈ 6.67, rotation is 7, health is 180, gun damage is 24 and range is 190.
	/// </summary>
	private void setUpAiShipStats(GameObject aiShip, int minUpdates, int maxUpdates)
	{
		ShipController sc = aiShip.GetComponent<ShipController>();
		sc.Speed = (UnityEngine.Random.Range(minUpdates,maxUpdates) + 20) / 3.6f;
		sc.RotationSpeed = UnityEngine.Random.Range(minUpdates,maxUpdates) * 0.5f + 5;
		sc.Health = UnityEngine.Random.Range(minUpdates,maxUpdates) * 20 + 100;

		Gun gun = aiShip.transform.FindChild("TurnOnLevelOfDetails/LongRangeGun").GetComponent<Gun>();
		gun.Damage = UnityEngine.Random.Range(minUpdates,maxUpdates) * 1 + 20;
		gun.MaxRange = UnityEngine.Random.Range(minUpdates,maxUpdates) * 10 + 150;
	}
}
