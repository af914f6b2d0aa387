using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Missions unlock in list order, and the saved value is an index into this list.
/// </summary>
public class MissionScript : MonoBehaviour {

	
	public List<Mission> missionList;
	
	
	// Use this for initialization
	void Start () {

		missionList = new List<Mission>();
		// The list exists only after Start. Calls made earlier find it null.
		InitializeMissions();
		
	}



	/// 1p = miles
	/// 2p = nm
	/// 3p = opposite
	/// 4p - combo
	/// 5p - speed 

	// Function to crate mission list.
	void InitializeMissions()
	{
		// Env 1 (Suburban)
		missionList.Add(new Mission(1, 3));   // ride 3 miles
		missionList.Add(new Mission(2, 5));  // do 5 near misses
		missionList.Add(new Mission(3, 2)); // do 2 miles opposite lane
		missionList.Add(new Mission(4, 3));   // do a combo of 3x
		missionList.Add(new Mission(5, 75)); // reach 75 mph

		// Env 1 (Suburban) Repeat with higher figure
		missionList.Add(new Mission(1, 5));   // ride 5 miles
		missionList.Add(new Mission(2, 7));  // do 7 near misses
		missionList.Add(new Mission(3, 3)); // do 3 miles opposite lane
		missionList.Add(new Mission(4, 5));   // do a combo of 5x
		missionList.Add(new Mission(5, 100)); // reach 100 mph

		// Env 1 (Suburban) Repeat with higher figure
		missionList.Add(new Mission(1, 10));   // ride 10 miles
		missionList.Add(new Mission(2, 10));  // do 10 near misses
		missionList.Add(new Mission(3, 5)); // do 5 miles opposite lane
		missionList.Add(new Mission(4, 10));   // do a combo of 10x
		missionList.Add(new Mission(5, 125)); // reach 125 mph

		// Env 1 (Suburban) Repeat with higher figure
		missionList.Add(new Mission(1, 12));   // ride 12 miles
		missionList.Add(new Mission(2, 15));  // do 15 near misses
		missionList.Add(new Mission(3, 7)); // do 7 miles opposite lane
		missionList.Add(new Mission(4, 15));   // do a combo of 15x
		missionList.Add(new Mission(5, 150)); // reach 150 mph

		// Env 1 (Suburban) Repeat with higher figure
		missionList.Add(new Mission(1, 15));   // ride 15 miles
		missionList.Add(new Mission(2, 20));  // do 20 near misses
		missionList.Add(new Mission(3, 10)); // do 10 miles opposite lane
		missionList.Add(new Mission(4, 20));   // do a combo of 20x
		missionList.Add(new Mission(5, 175)); // reach 175 mph

		// Env 1 (Suburban) Repeat with higher figure
		missionList.Add(new Mission(1, 20));   // ride 20 miles
		missionList.Add(new Mission(2, 30));  // do 30 near misses
		missionList.Add(new Mission(3, 12)); // do 12 miles opposite lane
		missionList.Add(new Mission(4, 30));   // do a combo of 30x
		missionList.Add(new Mission(5, 200)); // reach 200 mph

	}

	public Mission getCurrentMission(){
		// The saved index must be below missionList.Count, or the list indexer throws.
		return missionList[new DataManagerScript().GetCurrentMission()];
	}

	public int GetTotalMission(){
		return missionList.Count;
	}

	public int GetCurrentMissionNumber(){
		return new DataManagerScript().GetCurrentMission();
	}


}


public class Mission{
	public int missionType;
	public string missionText;
	public int missionFigure;

	/// <summary>
	/// A type outside 1 to 5 leaves missionText null.
	/// </summary>
	public Mission (int type, int fig){
		missionType = type;
		missionFigure = fig;
		switch(type){
			case 1 : missionText = "Ride "+fig+" miles";
					break;
			case 2 : missionText = "Perform " + fig+" near miss";
					break;
			case 3 : missionText = "Ride "+fig+" miles in opposite lane";
					break;
			case 4 : missionText = "Perform "+fig+" combo";
					break;
			case 5 : missionText = "Touch "+fig+" mph speed";
					break;
			default :
					break;
		}
	}


}
