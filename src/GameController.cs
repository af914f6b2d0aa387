/*
 * Ties together the components on its own object. Start builds the terrain pool for the
 * environment that matches the loaded scene, reads the current mission and shows the bike chosen
 * in the menu. The other methods pass calls on to the generator, mission and spawner components.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

	[HideInInspector]
	public Enviornment currentEnviornment;
	EnvironmentGenerator enviornmentGeneratorScript;

	MissionScript missionScript;
	Mission currentMission;
	public GameObject[] Bikes;

	DataManagerScript datamanager;


	// Use this for initialization
	void Start () {
		currentEnviornment = Enviornment.SubUrban;
		enviornmentGeneratorScript = this.gameObject.GetComponent<EnvironmentGenerator>();
		enviornmentGeneratorScript.InstantiateEnviornmentPrefabsOfType(getCurrentEnvironment());
		missionScript = this.gameObject.GetComponent<MissionScript>();
		currentMission = missionScript.getCurrentMission();
		datamanager = this.gameObject.GetComponent<DataManagerScript>();
		int selectedBike = datamanager.GetSelectedBikeNumber();
		// The saved bike number indexes Bikes directly, so it must be below Bikes.Length.
		Bikes[selectedBike].SetActive(true);
	}

	public void GenerateEnvironmentPrefab()
	{
		enviornmentGeneratorScript.GeneratePrefab();
	}

	public Mission GetCurrentMission(){
		currentMission = missionScript.getCurrentMission();
		return currentMission;
	}

	public int GetTotalMission(){
		return missionScript.GetTotalMission();
	}

	public int GetCurrentMissionNumber(){
		return missionScript.GetCurrentMissionNumber();
	}

	Enviornment getCurrentEnvironment(){

		Enviornment ev = Enviornment.SubUrban;
		// Scene 2 gives Desert and scene 3 gives Snow; scene 1 and any other index keep SubUrban.
		switch(Application.loadedLevel){
			case 1: ev = Enviornment.SubUrban;
					break;
			case 2: ev = Enviornment.Desert;
					break;
			case 3: ev = Enviornment.Snow;
					break;
		}
		return ev;
	}

	public void BikeSpeedIncreased(int speed){
		this.gameObject.GetComponent<AISpawner>().BikeSpeedIncreased(speed);
	}



}
