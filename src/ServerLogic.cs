/*
 * On the server, spawns a networked pad for each joining player at the next online spawn point.
 * The spawn index goes up on each connect and down on each disconnect.
 */
using UnityEngine;

public class ServerLogic : uLink.MonoBehaviour {

	private int connectedPlayerNumber;
	public GameObject[] gameObjectSpawnLocation;
	
	void Awake()
	{
		// Reads the static that SceneControllerScript sets in its Awake, so that Awake must run
		// first.
		gameObjectSpawnLocation = SceneControllerScript.sceneControllerScript.bikeOnlineSpawnPoints;
	}
	
	void uLink_OnPlayerConnected (uLink.NetworkPlayer player)
	{
		// Example: the third connection uses spawn point index 2.
		uLink.Network.Instantiate(player, "multiplayerTest/Pad@Proxy", "multiplayerTest/Pad@Owner", "multiplayerTest/Pad@Creator", gameObjectSpawnLocation[connectedPlayerNumber].transform.position, Quaternion.identity, uLink.NetworkGroup.unassigned);
		connectedPlayerNumber++;
	}
	
	void uLink_OnPlayerDisconnected (uLink.NetworkPlayer player)
	{
		connectedPlayerNumber--;
	}
}
