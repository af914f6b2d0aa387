/*
 * Reads and writes the player's saved bike choice, purchases, currency and mission through
 * ZPlayerPrefs. Getters write a default of 0 when their key is missing, and owned bikes and
 * environments are kept as comma-separated id lists.
 */
using UnityEngine;

public class DataManagerScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		ZPlayerPrefs.Initialize ("YOUR_PREFS_PASSWORD", "YOUR_PREFS_SALT");
	}

	public int GetSelectedBikeNumber(){
		if (!ZPlayerPrefs.HasKey ("bike")) {
			ZPlayerPrefs.SetInt ("bike", 0);		
		}
		return ZPlayerPrefs.GetInt ("bike");
	}

	public void setSelectedBike(int bikeNo){
		ZPlayerPrefs.SetInt ("bike", bikeNo);
	}

	public bool isThisBikeBought(string no){
		if (ZPlayerPrefs.HasKey ("bikecollection")) {
			char[] token = {','};
			string bikeCollection = ZPlayerPrefs.GetString("bikecollection");
			// Ids are compared as whole strings: with "0,2" the words are "0" and "2", so "2"
			// matches but "20" does not.
			string[] words = bikeCollection.Split(token);
			foreach(string word in	words){
				if (word == no){
					return true;}
			}
		}
		else{
			// When no list exists yet, it is seeded with "0" and the call reports true for
			// whatever id was asked.
			ZPlayerPrefs.SetString("bikecollection", "0");
			return true;
		}
		return false;
	}

	public void BuyThisBike(int bikeno){
		string addedBike = ZPlayerPrefs.GetString ("bikecollection");
		// Appends the id after a comma, so buying 2 turns "0" into "0,2"; an id already present is
		// added again.
		ZPlayerPrefs.SetString ("bikecollection", addedBike + "," + bikeno);
	}

	public bool isThisEnvBought(string no){
		if (ZPlayerPrefs.HasKey ("envcollection")) {
			char[] token = {','};
			string envCollection = ZPlayerPrefs.GetString("envcollection");
			string[] words = envCollection.Split(token);
			foreach(string word in	words){
				if (word == no){
					return true;}
			}
		}
		else{
			ZPlayerPrefs.SetString("envcollection", "0");
			return true;
		}
		return false;
	}

	public void BuyThisEnvironment(int envno){
		string addedEnv = ZPlayerPrefs.GetString ("envcollection");
		ZPlayerPrefs.SetString ("envcollection", addedEnv + "," + envno);
	}

	public int GetCurrency(){
		if (!ZPlayerPrefs.HasKey ("currency")) {
			ZPlayerPrefs.SetInt ("currency", 0);
		}
		return ZPlayerPrefs.GetInt ("currency");
	}

	public void SetCurrency(int currency){
		ZPlayerPrefs.SetInt ("currency", currency);
	}

	public int GetCurrentMission(){
		if (!ZPlayerPrefs.HasKey ("currentMission")) {
			ZPlayerPrefs.SetInt ("currentMission", 0);		
		}
		return ZPlayerPrefs.GetInt ("currentMission");
	}
	public void SetCurrentmission(int missionNo){
		ZPlayerPrefs.SetInt ("currentMission", missionNo);
	}

	
}
