/*
 * Runs the in-game HUD, the pause screen and the end screen. Setter methods write speed, mission
 * text and combo values into the labels. GameEnded keeps the GameEndStats and shows the end screen
 * after a delay, where the rewards are added to the stored currency and, on a completed mission,
 * the saved mission index moves on. GameEndStats turns a run's figures into currency at 1 per
 * second, 5 per near miss and 10 per combo step.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIControllerScript : MonoBehaviour {

	public Text speedText;
	public Text missionLabel;
	public Text missionLabelPauseScreen;

	public Text comboCounter;
	public Slider comboSlider;
	public Button PauseButton;
	public GameObject PauseScreen;
	public GameObject comboDialog;

	public GameObject GameEndScreen;
	public Text GameEndTitle;
	public Text timeLbl;
	public Text nearmissLbl;
	public Text bestComboLbl;
	public Text missionLbl;

	public Text timeCurrLbl;
	public Text nearMissCurrLbl;
	public Text bestComboCurrLbl;
	public Text missionCurrLbl;
	public Text totalCurrLbl;

	private GameEndStats gameEndStats;
	private GameController gameController;

	public Image reloadImage;
	public Image nextImage;
	// Use this for initialization
	void Start () {
		// Needs an object tagged GameController, which supplies the mission number and count used
		// for rewards.
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}

	public void setSpeedLabel(float speed){
		speedText.text = ""+ speed+" mph";
	}

	public void setMissionLabel(string mission){
		missionLabel.text = mission;
		missionLabelPauseScreen.text = mission;
	}

	public void setSliderValue(float sliderVal){
		// Exactly 1 opens the combo dialog and 0 or less closes it; values in between leave it as
		// it is.
		if(sliderVal == 1){
			comboDialog.SetActive(true);
		}
		else if(sliderVal <= 0){
			comboDialog.SetActive(false);
		}
		comboSlider.value = sliderVal;
	}

	public void setComboCounter(int counter){
		comboCounter.text =""+counter+ "x";
	}

	// Show Pause screen
	public void ShowPauseDialog(){
		PauseButton.gameObject.SetActive(false);
		// A zero time scale also holds back Invoke calls, such as the delayed end screen, until
		// play resumes.
		Time.timeScale = 0;
		PauseScreen.SetActive(true);
		missionLabel.gameObject.SetActive(false);
	}

	// Hide Pause screen
	public void HidePauseDialog(){
		PauseButton.gameObject.SetActive(true);
		Time.timeScale = 1;
		PauseScreen.SetActive(false);
		missionLabel.gameObject.SetActive(true);
	}


	public void GameEnded(GameEndStats stats){
		gameEndStats = stats;
		// The delay is one second after a completed mission and two after a failed one.
		Invoke("showGameEndDialog", gameEndStats.isMissionCompleted == true ? 1 : 2);
	}

	private void showGameEndDialog(){
		GameEndScreen.SetActive(true);
		PauseButton.gameObject.SetActive(false);
		timeLbl.text = gameEndStats.timeSpent+"";
		timeCurrLbl.text = gameEndStats.currencyForSeconds+"";
		nearmissLbl.text = gameEndStats.nearmisses +"";
		nearMissCurrLbl.text = gameEndStats.currencyForNearMiss +"";
		bestComboLbl.text = gameEndStats.bestCombo+"";
		bestComboCurrLbl.text = gameEndStats.currencyForBestCombo +"";

		if(gameEndStats.isMissionCompleted){
			reloadImage.gameObject.SetActive(false); 
			// For example, mission number 2 gives 50 + 20 = 70. With 60 seconds, 4 near misses and
			// a best combo of 3, the total is 60 + 20 + 30 + 70 = 180.
			int missionReward = 50 + (gameController.GetCurrentMissionNumber() * 10);
			missionLbl.text = missionReward+"";
			missionCurrLbl.text = missionReward+"";
			int total = gameEndStats.currencyForSeconds + gameEndStats.currencyForNearMiss + gameEndStats.currencyForBestCombo + missionReward;
			totalCurrLbl.text = total+"";
			new DataManagerScript().SetCurrency(new DataManagerScript().GetCurrency() + total);
			
			// With 30 missions, index 28 moves to 29, and only index 29 takes the else branch.
			if(gameController.GetTotalMission()-1 > gameController.GetCurrentMissionNumber()){
				new DataManagerScript().SetCurrentmission(gameController.GetCurrentMissionNumber() +1);
			}
			else{
				// From the last index, 29 of 30, this goes back to 25, so the final block of five
				// repeats.
				new DataManagerScript().SetCurrentmission(gameController.GetCurrentMissionNumber() - 4);
			}
		}
		else{
			// A failed run earns no mission reward and keeps the same mission, but its other
			// currency is still credited.
			nextImage.gameObject.SetActive(false);
			missionLbl.text = "0";
			missionCurrLbl.text = "0";
			int currCurr = gameEndStats.currencyForSeconds + gameEndStats.currencyForNearMiss + gameEndStats.currencyForBestCombo;
			totalCurrLbl.text = (currCurr)+"";
			new DataManagerScript().SetCurrency(new DataManagerScript().GetCurrency() + currCurr);
		}
	}




	public void ReloadNextButtonClicked(){
		Debug.Log("reload clicked");
		int lvl = Application.loadedLevel;
		// Reloads the current scene for both replay and next; the next mission comes from the
		// index already stored.
		Application.LoadLevel(lvl);
	}

	public void HomeButtonClicked(){
		Application.LoadLevel(0);
	}


}




public class GameEndStats{

	public int timeSpent;
	public int nearmisses;
	public int bestCombo;
	public int currencyForSeconds;
	public int currencyForNearMiss;
	public int currencyForBestCombo;
	public bool isMissionCompleted;


	public GameEndStats(int time, int nearMiss, int combo, bool mission){
		timeSpent = time;
		nearmisses  = nearMiss;
		bestCombo = combo;
		currencyForSeconds = time * 1;
		currencyForNearMiss = nearMiss * 5;
		currencyForBestCombo = combo * 10;
		isMissionCompleted = mission;

	}

}
