/*
 * Adds a near miss to the parent bike's BikeController each time a collider tagged Vehicle leaves
 * this trigger. Counting stops once GameIsOver has run.
 */
using UnityEngine;

public class NearMissCounterScript : MonoBehaviour {

	GameObject bike;
	BikeController bikeControllerScript;

	bool isgameover;

	// Use this for initialization
	void Start () {
		bike = this.transform.parent.gameObject;
		bikeControllerScript = bike.GetComponent<BikeController>();
	
	}



	void GameIsOver()
	{
		isgameover = true;
	}

	void OnTriggerExit(Collider other)
	{
		if(other.tag == "Vehicle" && !isgameover){
			bikeControllerScript.IncreaseNearMissCounter();
		}

	}
}
