using UnityEngine;
using System.Collections.Generic;

public class RoadSpawner : MonoBehaviour {

	public static RoadSpawner Instance;

	public GameObject roadPrefab;
	public float roadLength = 10f;

	public Transform player;
	public float spawnDistance = 50f;

	List<GameObject> roads = new List<GameObject> ();

	// Where the next piece goes, from the spawner along +x.
	Vector3 roadEnd;

	void Awake(){
		Instance = this;
	}

	void Update () {
		// Lays pieces ahead of the player, so the road never runs out.
		while (transform.position.x + roadEnd.x < player.position.x + spawnDistance) {
			SpawnRoad ();
		}
	}

	public void SpawnRoad(){
		roads.Add (Instantiate (roadPrefab, transform.position + transform.rotation * roadEnd, transform.rotation, transform));
		roadEnd = roadEnd + new Vector3 (roadLength, 0f, 0f);
	}

	public void RemoveRoads(){
		foreach (GameObject road in roads) {
			Destroy (road);
		}
		roads.Clear ();
		roadEnd = Vector3.zero;
	}
}
