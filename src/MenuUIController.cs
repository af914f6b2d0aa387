/*
 * Drives the main menu. A first tap starts the camera animation and reveals the menu controls, the
 * arrow buttons step through the bike models, and the buy and environment buttons either spend
 * currency through DataManagerScript or load a level. ShowConfirmationDialog stores which item is
 * being bought in confDialogType and confirmBuy reads it back, so they must be called in that
 * order. Bikes and environments bought earlier are read on Start, so their purchase items stay
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuUIController : MonoBehaviour {

	public GameObject BuyBikeButton;
	public GameObject BuyBikeCurrIcon;
	public GameObject NextBikeButton;
	public GameObject PreviousBikeButton;
	public GameObject TouchToStartLbl;
	public GameObject buyConfirmationDialog;
	public GameObject environmentSelectionDialog;
	public GameObject LoadingDialog;


	public Text BuyButtonText;
	public Text maxSpeedText;	
	public Text currencyLabel;
	public Text BuyBikeCurrencyLabel;

	public GameObject[] Bikes;
	public int[] BikePrice;
	public GameObject[] ObjectsToHide;
	



	public GameObject[] DesertRemovableItems;
	public GameObject[] SnowRemovableItems;

	public GameObject[] KatanaRemovableItems;
	public GameObject[] SuzukiRemovableItems;


	int currentBikeNo;

	DataManagerScript datamanger;

	bool isCamAnimationInitiated;
	string confDialogType;
	bool isLoadingDialogShown;

	public GoogleAnalyticsV4 googleAnalytics;
	// Use this for initialization
	void Start () {
		datamanger = Camera.main.GetComponent<DataManagerScript>();
		currentBikeNo = datamanger.GetSelectedBikeNumber();
		ChangeBike(currentBikeNo);
		BuyBikeButton.SetActive(false);
		BuyBikeCurrIcon.SetActive(false);
		BuyBikeCurrencyLabel.gameObject.SetActive(false);
		currencyLabel.text = datamanger.GetCurrency() + "";
		CheckForBoughtEnvironment();

		googleAnalytics.LogScreen("Menu Screen");
	}
	
	// Update is called once per frame
	void Update () {
		// This runs only once: both the flag and the now visible first hidden object block later
		// taps. The controls appear one second after the camera animation starts.
		if(Input.GetMouseButtonDown(0) && !ObjectsToHide[0].activeSelf && !isCamAnimationInitiated)
		{
			TouchToStartLbl.SetActive(false);
			Camera.main.GetComponent<Animator>().enabled = true;
			Invoke("showHiddenObjects",1);
			isCamAnimationInitiated = true;
		}
		
	}

	// when next button is clicked
	public void NextBikeButtonClicked()
	{
		// The incremented index is clamped, so with three bikes it stays at 2 on the last model
		// instead of wrapping.
		currentBikeNo = Mathf.Clamp(currentBikeNo += 1, 0,Bikes.Length-1);
		
		ChangeBike(currentBikeNo);
		setMaxSpeedLabel();

	}

	// when previous button is clicked
	public void PreviousBikeButtonClicked()
	{
		// In the same way, going back from 0 stays at 0.
		currentBikeNo = Mathf.Clamp(currentBikeNo -= 1, 0,Bikes.Length-1);
		ChangeBike(currentBikeNo);
		setMaxSpeedLabel();

	}

	void ChangeBike(int bikeno)
	{
		foreach(GameObject g in Bikes){
			g.SetActive(false);
		}
		Bikes[currentBikeNo].SetActive(true);
			// Only owned bikes are saved as the selection, so browsing to a locked bike keeps the
			// last owned one for the game. Bikes and BikePrice are indexed together and must match
			// in length.
			if(datamanger.isThisBikeBought(currentBikeNo + ""))
			{
				datamanger.setSelectedBike(currentBikeNo);
				BuyBikeButton.SetActive(false);
				BuyBikeCurrIcon.SetActive(false);
				BuyBikeCurrencyLabel.gameObject.SetActive(false);
				BuyBikeCurrencyLabel.text = "" + BikePrice[currentBikeNo];
			}
			else{
				BuyBikeButton.SetActive(true);
				BuyBikeCurrIcon.SetActive(true);
				BuyBikeCurrencyLabel.gameObject.SetActive(true);
				BuyBikeCurrencyLabel.text = "" + BikePrice[currentBikeNo];
			}

		
		
	}

	public void EnviornmentDialogBackButtonClicked()
	{
		environmentSelectionDialog.SetActive(false);
	}

	// just for speed stat
	void setMaxSpeedLabel()
	{

		maxSpeedText.text = "";
	}

	void showHiddenObjects()
	{
		foreach(GameObject g in ObjectsToHide){
			g.SetActive(true);
		}
	}

	public void ShowConfirmationDialog(string dialogType)
	{
		confDialogType = dialogType;
		switch(confDialogType){
			
			case "Bike": 
				// Without enough currency nothing opens and the tap has no effect.
				if(datamanger.GetCurrency() >= BikePrice[currentBikeNo]){
					buyConfirmationDialog.SetActive(true);
				}
				break;

			case "Suburb": 
					LoadingDialog.SetActive(true);
					Application.LoadLevelAsync(1);
				break;

			case "Desert": 
				// Desert is environment key 1 and scene 2. If it is owned it loads at once;
				// otherwise the buy dialog needs at least 1000.
				if(datamanger.isThisEnvBought(1+""))
				{
					LoadingDialog.SetActive(true);
					Application.LoadLevelAsync(2);
				}
				else if(datamanger.GetCurrency() >= 1000){
					buyConfirmationDialog.SetActive(true);
				}
				break;

			case "Snow": 
				// Snow is environment key 2 and scene 3, priced at 2000.
				if(datamanger.isThisEnvBought(2+""))
				{
					LoadingDialog.SetActive(true);
					Application.LoadLevelAsync(3);
				}
				else if(datamanger.GetCurrency() >= 2000){
					buyConfirmationDialog.SetActive(true);
				}
				break;
		}
	}

	public void confirmBuy()
	{
		switch(confDialogType)
		{
			case "Bike" : 
						// For example, 1500 currency and a 1000 bike leave 500. ChangeBike then
						// sees the bike as owned and saves it as selected.
						datamanger.SetCurrency( datamanger.GetCurrency() - BikePrice[currentBikeNo]);
						if(currentBikeNo == 1){
							HideBuyingObjects(KatanaRemovableItems);
						}else if(currentBikeNo == 2){
							HideBuyingObjects(SuzukiRemovableItems);
						}
						datamanger.BuyThisBike(currentBikeNo);
						ChangeBike(currentBikeNo);
							break;

			// Buying an environment doesn't load it. The player picks it again, and then it loads
			// as owned.
			case "Desert": datamanger.SetCurrency(datamanger.GetCurrency() - 1000);
						   datamanger.BuyThisEnvironment(1);
						   HideBuyingObjects(DesertRemovableItems);
							break;

			case "Snow": datamanger.SetCurrency(datamanger.GetCurrency() - 2000);
						  datamanger.BuyThisEnvironment(2);
						  HideBuyingObjects(SnowRemovableItems);
						break;

		}

		// Any other dialog type changes nothing, but this still closes the dialog and refreshes
		// the label.
		buyConfirmationDialog.SetActive(false);
		currencyLabel.text = datamanger.GetCurrency()+"";
	}

	public void ConfirmationCancelButtonPressed()
	{	
		buyConfirmationDialog.SetActive(false);
	}

	void HideBuyingObjects(GameObject[] collection)
	{
		foreach (GameObject g in collection)
		{
			g.SetActive(false);
		}

	}

	/// <summary>
	/// Hides the purchase items of environments already owned, so the menu matches earlier buys.
	/// </summary>
	void CheckForBoughtEnvironment()
	{
		if(datamanger.isThisEnvBought(0+""))
		{
		}

		if(datamanger.isThisEnvBought(1+""))
		{
			HideBuyingObjects(DesertRemovableItems);
		}

		if(datamanger.isThisEnvBought(2+""))
		{
			HideBuyingObjects(SnowRemovableItems);
		}

	}


	public void PlayButtonPressed()
	{
		environmentSelectionDialog.SetActive(true);

	}




}
