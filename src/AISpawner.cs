/*
 * Spawns traffic ahead of the player from a pool of 30 pre-built vehicles. On a timed loop it
 * picks a random lane pattern, takes vehicles from the front of the queue and places them at the
 * reference object's z. Vehicles come back through AIVehicleController's static inactivation
 * event, which parks them below the road and queues them again. Spawn gaps shrink as the bike
 * reaches set speeds, and spawning stops once shouldSpawn is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AISpawner : MonoBehaviour {

	private Lane lane;
	public GameObject[] vehicles;
	/// <summary>
	/// Candidate wait times in seconds; each reschedule picks one at random, and BikeSpeedIncreased
	/// swaps in shorter sets.
	/// </summary>
	private float[] seconds;
	public Transform refObj;
	private List<LaneArrangement> possibleSpawningValues;
	private Queue<GameObject> vehicleList;
	private Queue <GameObject> activeVehicleList;


	public bool shouldSpawn;

	// Use this for initialization
	void Start () {
		seconds = new float[]{1.5f, 2.5f, 3.1f};
		shouldSpawn = true;
		possibleSpawningValues = new List<LaneArrangement>();

		AIVehicleController.inactivatedDelegate += new AIVehicleController.VehicleInactivated(InactiveThisGameObject);

		// Order matters: the list must exist before it is filled, and lanes and pool must be ready
		// before the first Spawn three seconds later.
		InitialiseSpawingPoints();
		InitialiseLanes();
		InitializeVehicles();
		Invoke("Spawn", 3);
	}

	void OnDestroy () {
		// A new delegate for the same method and instance matches the one added in Start, so the
		// static event stops calling this destroyed spawner.
		AIVehicleController.inactivatedDelegate -= new AIVehicleController.VehicleInactivated(InactiveThisGameObject);
	}

	void Spawn(){

		// The int overload of Random.Range excludes the maximum, so all 14 patterns are equally
		// likely; none fills all four lanes, so one lane is always open.
		LaneArrangement arrangement = possibleSpawningValues[Random.Range(0,possibleSpawningValues.Count)];
		if(arrangement.onLane1){
			PutVehicleOnLane(lane.Lane1);
		}

		if(arrangement.onLane2){
			PutVehicleOnLane(lane.Lane2);
		}

		if(arrangement.onLane3){
			PutVehicleOnLane(lane.Lane3);
		}

		if(arrangement.onLane4){
			PutVehicleOnLane(lane.Lane4);
		}
		// Vehicles for this tick are still placed after spawning is turned off; only the next call
		// is not scheduled.
		if(shouldSpawn){
			float waitTime =  seconds[Random.Range(0, seconds.Length)];
			Invoke("Spawn", waitTime);
		}

	}

	void PutVehicleOnLane(float lanePosition){
		GameObject thisVehicle = vehicleList.Dequeue();
		thisVehicle.GetComponent<AIVehicleController> ().isActivated = true;
		thisVehicle.transform.position = new Vector3(lanePosition, 0.15f, refObj.position.z);
		// rand runs from 1 to 49, and its 24 even values shift a Lane2 vehicle 0.25 right, so a
		// bit under half sit off-centre.
		int rand = Random.Range (1, 50);
		if (lanePosition == lane.Lane2 && rand % 2 == 0) {
			thisVehicle.transform.position = new Vector3 (lanePosition + 0.25f, 0.15f, refObj.position.z); 
		}

	}

	void InactiveThisGameObject(GameObject go){
		go.transform.position = Vector3.down * 100;
		vehicleList.Enqueue (go);
	}

	public void SetShouldSpawn(bool spawn){
		shouldSpawn = spawn;
	}

	public void BikeSpeedIncreased(int speed){
		// Only exact matches change the table; any other speed, such as 76, keeps the current one.
		switch(speed){
		case 75:
			seconds = new float[]{1.4f,2.1f, 3.0f};
			break;
		case 100:
			seconds = new float[]{1.0f,1.5f,2.0f};
			break;
		case 125:
			seconds = new float[]{0.9f, 1.2f, 1.5f};
			break;
		case 150:
			seconds = new float[]{0.8f, 1.1f, 1.4f};
			break;
		case 175:
			seconds = new float[]{0.7f, 1.0f, 1.3f};
			break;
		case 200:
			seconds = new float[]{0.6f, 0.9f, 1.2f};
			break;
		}
	}
	//Initialising Lane data
	void InitialiseLanes(){
		lane = new Lane();
		lane.Lane1 = -3.95f;
		lane.Lane2 = -1.45f;
		lane.Lane3 = 1.4f;
		lane.Lane4 = 3.87f;
	} 

	void InitialiseSpawingPoints(){
		possibleSpawningValues.Add (new LaneArrangement (1, 0, 0, 0));
		possibleSpawningValues.Add (new LaneArrangement (0, 1, 0, 0));
		possibleSpawningValues.Add (new LaneArrangement (0, 0, 1, 0));
		possibleSpawningValues.Add (new LaneArrangement (0, 0, 0, 1));

		possibleSpawningValues.Add (new LaneArrangement (1, 1, 0, 0));
		possibleSpawningValues.Add (new LaneArrangement (0, 1, 1, 0));
		possibleSpawningValues.Add (new LaneArrangement (0, 0, 1, 1));
		possibleSpawningValues.Add (new LaneArrangement (1, 0, 1, 0));
		possibleSpawningValues.Add (new LaneArrangement (1, 0, 0, 1));
		possibleSpawningValues.Add (new LaneArrangement (0, 1, 0, 1));

		possibleSpawningValues.Add (new LaneArrangement (1, 1, 1, 0));
		possibleSpawningValues.Add (new LaneArrangement (0, 1, 1, 1));
		possibleSpawningValues.Add (new LaneArrangement (1, 0, 1, 1));
		possibleSpawningValues.Add (new LaneArrangement (1, 1, 0, 1));
	}

	void InitializeVehicles(){
		vehicleList = new Queue<GameObject>();
		for (int i = 0; i < 30; i++) {
			GameObject thisVehicle = Instantiate (vehicles [Random.Range (0, vehicles.Length)], Vector3.down * 100, Quaternion.identity) as GameObject;
			vehicleList.Enqueue (thisVehicle);
		}
	}
}

class LaneArrangement{
	public bool onLane1, onLane2,onLane3,onLane4;

	public LaneArrangement(int lane1, int lane2, int lane3, int lane4){
		onLane1 = lane1 == 1 ? true : false;
		onLane2 = lane2 == 1 ? true : false;
		onLane3 = lane3 == 1 ? true : false;
		onLane4 = lane4 == 1 ? true : false;
	}
}
