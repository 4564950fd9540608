/*
 * When the room is joined, spawns an AI target ship with full health at each TargetPoint, heading
 * for a spot 1000 units ahead of it; once ShipDestroyed has removed the last of them, stores
 * Tutorial as 1 and loads MainMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour
{
	public string AiShipPrefab;
	public Transform[] TargetPoints;

	private List<GameObject> targetShips = new List<GameObject>();

	private void OnJoinedRoom()
	{
		targetShips.Clear();
		foreach(Transform point in TargetPoints)
		{
			GameObject ship = PhotonNetwork.InstantiateSceneObject(AiShipPrefab, point.position, point.rotation, 0, null);
			ShipController sc = ship.GetComponent<ShipController>();
			sc.CurentHealth = sc.Health;
			sc.StartTutorialAiShip(point.position + point.forward * 1000);
			targetShips.Add(ship);
		}
	}

	public void ShipDestroyed(GameObject ship)
	{
		// Remove has to succeed, so a ship this list does not hold, or one reported twice, cannot
		// end the tutorial.
		if(targetShips.Remove(ship) && targetShips.Count == 0)
		{
			PlayerPrefs.SetInt("Tutorial", 1);
			SceneManager.LoadScene("MainMenu");
		}
	}
}
