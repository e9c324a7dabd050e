/*
 * Moves a car along +X at a speed that steps up over time, publishes its rounded X position as the
 * score, and handles crashes. Start makes the body kinematic and marks the player dead, so nothing
 * moves until ResetPosition runs as a coroutine (GameManager.StartGame starts it) and restores
 * position, speed and physics. A collision with an "Enemy"-tagged object hides the car's meshes,
 * shows a separate crashed-car object with a push and a sound, plays particles and calls
 * GameManager.GameIsOver.
 */
using UnityEngine;
using System.Collections;
using System;

public class CarController : MonoBehaviour {


	Rigidbody rb;
	AudioSource audio;

	Vector3 startPos;


	bool playerIsDead;


	float elapsedTime;
	float elapsedTimeSpeed;

	bool isGrounded = true;

	float speedX = 5f;

	public float maxSpeed = 15f;

	public float startSpeed = 5f;

	public float changeSpeedTime = 5f;

	float currentSpeed;

	bool carIsBreaking;

	MeshRenderer[] allMeshrenderer;
	BoxCollider bc_car;

	public ParticleSystem particle;
	public AudioClip sfx_death;
	public GameObject crashedCar;

	void Start () {
		rb = GetComponent<Rigidbody>();
		audio = GetComponent<AudioSource>();
		bc_car = GetComponent<BoxCollider>();


		startPos = transform.position;

		// Starting as dead keeps FixedUpdate idle until ResetPosition clears this flag.
		playerIsDead = true;

		rb.isKinematic = true;
		rb.angularVelocity = Vector3.zero;
		rb.velocity = Vector3.zero;

		// Cached once; the crash branch and ResetPosition toggle these renderers instead of
		// deactivating the car.
		allMeshrenderer = gameObject.transform.GetComponentsInChildren<MeshRenderer> ();
	}
	
	void FixedUpdate () {


		if (!playerIsDead) {


			// Eases the heading back toward 270 degrees of yaw each physics step, at a rate of 5
			// times deltaTime.
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler(0f,270f,0f), Time.deltaTime * 5f);




			Vector3 movement = new Vector3 (speedX, 0f, 0f);


			// Distance per step is speedX times deltaTime, e.g. 5 units/s over a 0.02 s step moves
			// 0.1 units.
			rb.MovePosition (transform.position + movement * Time.deltaTime);

			// Speed rises by 1 every changeSpeedTime seconds until it reaches maxSpeed; with the
			// defaults 5, 15 and 5 s this takes ten increases, 50 seconds.
			if (elapsedTimeSpeed >= changeSpeedTime && speedX < maxSpeed) {
				speedX = speedX + 1f;
				elapsedTimeSpeed = 0f;
			}




				// Math.Round with 0 digits rounds halves to even, so 12.5 shows "12"; GameManager
				// later parses this text with int.Parse.
				MenuManager.Instance.SetCurScore((Math.Round(transform.position.x, 0)).ToString());

			elapsedTime = elapsedTime + Time.deltaTime;
			elapsedTimeSpeed = elapsedTimeSpeed + Time.deltaTime;
		}
	}



	public IEnumerator ResetPosition() {

		// Half a second passes before the crashed car is hidden and the real one restored.
		yield return new WaitForSeconds (0.5f);

		crashedCar.SetActive (false);
		gameObject.SetActive (true);
		foreach (MeshRenderer meshrender in allMeshrenderer) {
			meshrender.enabled = true;
		}

		GetComponent<Transform> ().position = startPos;
		speedX = startSpeed;
		bc_car.enabled = true;

		playerIsDead = false;
		rb.angularVelocity = Vector3.zero;
		rb.velocity = Vector3.zero;
		// Physics is re-enabled only after position and velocities are reset, so the body starts
		// at rest at startPos.
		rb.isKinematic = false;

		// Old roads are cleared and a new one spawned for the fresh run.
		RoadSpawner.Instance.RemoveRoads ();
		RoadSpawner.Instance.SpawnRoad ();
	}

	void RotateMe (int direction) {
		float maxVelocity = 3f;
		float maxAngularvelocity = 15f;

		float turnVariable = direction * maxAngularvelocity;

		Quaternion targetAngle = Quaternion.Euler(0f, 270f + turnVariable, 0f);
		transform.rotation = Quaternion.Slerp (transform.rotation, targetAngle, Time.deltaTime * maxVelocity);
	}

	void OnCollisionEnter(Collision collision){


		GameObject other = collision.gameObject;


		// The impact sound plays only for a relative speed above 2 and only if an AudioSource was
		// found.
		if ((collision.relativeVelocity.magnitude > 2) && audio) {

			audio.Play ();
		}

		if (other.tag == "Enemy") {




			playerIsDead = true;
			rb.isKinematic = true;


			rb.angularVelocity = Vector3.zero;
			rb.velocity = Vector3.zero;
			bc_car.enabled = false;

			foreach (MeshRenderer meshrender in allMeshrenderer) {
				meshrender.enabled = false;
			}

			crashedCar.SetActive (true);
			// The wreck appears 0.5 units above the car and is pushed toward -X.
			crashedCar.transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f ,transform.position.z);
			crashedCar.GetComponent<Rigidbody> ().AddForce (Vector3.left * 150f);
			crashedCar.GetComponent<AudioSource> ().PlayOneShot (sfx_death);
			particle.transform.position = transform.position;
			particle.Play ();

			GameManager.Instance.GameIsOver ();
		}

		if (other.tag == "Road") {
			isGrounded = true;
		}

	}

 }
