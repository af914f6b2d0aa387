/*
 * Moves a pooled traffic vehicle forward while activated and slows it behind obstacles. Once the
 * player has passed it, it raises a static event so the spawner can reclaim it.
 */
using UnityEngine;

public class AIVehicleController : MonoBehaviour {

	public float vehicleSpeed;

	public bool isActivated;

	public delegate void VehicleInactivated(GameObject go);

	public static event VehicleInactivated inactivatedDelegate;

	private int[] speeds;

	private Transform bike;
	void Start () {
		bike = GameObject.FindWithTag("Player").transform;
		isActivated = false;
		speeds = new int[]{3,5,7,10,12};
		 vehicleSpeed = speeds[Random.Range(0, speeds.Length)];
	}

	
	void Update () {

		if(isActivated){
			transform.Translate(Vector3.forward*Time.deltaTime*vehicleSpeed);
			if(bike.position.z > transform.position.z + 5){
				InactiveVehicle();
			}
		}

		if(Physics.Raycast(new Vector3(transform.position.x, transform.position.y+1, transform.position.z), Vector3.forward, 4))
		{
			// Each frame with a hit within 4 units ahead lowers speed by 1, down to a floor of 3;
			// for example, 12 reaches 3 after nine such frames.
			vehicleSpeed -= (vehicleSpeed>3) ? 1 :0; 
		}
	}

	public void ActivateVehicle(){
		isActivated = true;
	}

	void InactiveVehicle(){
		isActivated = false;
		if(inactivatedDelegate != null){
			inactivatedDelegate(gameObject);
		}
	}
}
