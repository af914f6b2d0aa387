using UnityEngine;

public class BikeController : MonoBehaviour {

	//how far from the bike should the camera sit?
	public float camToBikeDistance;
	
	//how fast should our bike turn
	public float turnSpeed;

	public GameObject wheeliePosObj;

	public GameObject Character;
	//Ragdoll to activate when game is over
	public GameObject Ragdoll;
	
	//we will need a reference to our GameController
	private GameController gameController;
	
	// for limiting road boundary extremes
	public float[] limits;

	//how far our bike will tilt
	public float tilt;
	public float milesTravelled, milesTravelledInOppositeDirection;
	public float combos;
	private int nearMisses; 
	private float milesTravelledInLastFrame, milesTravelledOppDirInLastFrame;

	private Bike bike;
	private float time, targetTime;

	private float comboTimer, comboTargetTime;

	private float secondsPassed;

	private int comboCounter, bestCombo;
	private bool isComboAlive;
	private bool isGameOver;

	private UIControllerScript uicontroller;

	private Mission currentMission;

	void Start () {
		audioSource = gameObject.GetComponent<AudioSource>();
		audioSource.time = 0.2f;
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		
		int selectedBike = new DataManagerScript().GetSelectedBikeNumber();
		bike = new Bike(selectedBike);
		 time = 0;
		 targetTime = 1;
		 nearMisses = 0;

		comboTimer = 0;
		comboTargetTime = 10;
		comboCounter = 0;
		isComboAlive = false;


		uicontroller = GameObject.FindWithTag ("UIController").GetComponent<UIControllerScript> ();

		currentMission = gameController.GetCurrentMission ();
		uicontroller.setMissionLabel (currentMission.missionText);
		uicontroller.setSpeedLabel (bike.currentSpeed);
	}
	
	/// <summary>
	/// Speed goes up by one unit roughly every second, which in turn drives the spawner's interval
	/// table through the game controller.
	/// </summary>
	void Update ()
	{
		//we are going to move our bike forward manually, 
		//so be sure to apply force to rigidbody if this line is commented out
		transform.Translate(Vector3.forward*Time.deltaTime*bike.currentSpeed/10);

		//have to do this in update
		HandleUserInteration();

		secondsPassed = Time.timeSinceLevelLoad;
		time += Time.deltaTime;
		if (time > targetTime) {
			//Increases/Decreases Bike Speed Here
			IncreaseBikeSpeed ();
			// set our timer back to 0
			time = 0;
		}

		if (isComboAlive) {
			// We are setting comboTimer/targetTime here is because whenever a new combo counter added the sliders value should be 1 and it will decrease with respect time.
			uicontroller.setSliderValue (1 - comboTimer / comboTargetTime);
			//if comboTimer > targetTime resets the counter
			comboTimer += Time.deltaTime;
			if (comboTimer > comboTargetTime) {
				uicontroller.setSliderValue (0);
				ResetComboCounter ();
			}

		}

		if (rearWheel) {
			rearWheel.transform.Rotate(Vector3.right * Time.deltaTime * bike.currentSpeed * 10);
		}

		CalculateMilesTravelled ();
		CalculateMilesTravelledInOppositeDirection ();
			

		
		PlaySound();
	}
	
	//method to dictate the player's physical interaction with the controls of the bike
	void HandleUserInteration()
	{
		float tiltAmount;
		//this requires user to really tilt the accelerometer
		//but I'm slowing it down even more by Lerping it
		float accelX = Input.acceleration.x;
		
		// Tilts beyond half a unit are eased towards full tilt by a small per-frame share,
		// softening sudden swings.
		if(accelX < -0.5f && accelX <0)
		{
			accelX = Mathf.Lerp(accelX, -1f, Time.deltaTime / 6);
		}
		else if (accelX > 0.5f)
		{
			accelX = Mathf.Lerp(accelX, 1f, Time.deltaTime / 6);
		}
		
		tiltAmount = accelX * 2f;
		
		//apply this to the bike controller's iPhone
		//do so by creating a vector3 and applying it to rigidbody.velocity
		
		Vector3 iPhoneMotion = new Vector3((tiltAmount * 2f), 0, bike.currentSpeed / 10);
			
		GetComponent<Rigidbody>().velocity = iPhoneMotion * turnSpeed;
		
		// Keeps the bike within x of -4 to 4, just past the outer lanes at about ±3.9, and holds
		// its height at the bike's yPos.
		GetComponent<Rigidbody>().position = new Vector3
		(
			Mathf.Clamp (GetComponent<Rigidbody>().position.x, -4f, 4f),
			bike.yPos,
			GetComponent<Rigidbody>().position.z
		);
		
		// The Rigidbody yaws with sideways velocity while the transform rolls the opposite way, so
		// the bike leans into turns.
		GetComponent<Rigidbody>().rotation = Quaternion.Euler(GetComponent<Rigidbody>().rotation.eulerAngles.x, 
		                                                      GetComponent<Rigidbody>().velocity.x * tilt, 
		                                                      0.0f);
		transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, 
		                                      0.0f, 
		                                      -GetComponent<Rigidbody>().velocity.x * tilt);
	}
	
	//method to move the camera, place in LateUpdate()
	void LateUpdate()
	{
		//get ahold of our camera's game object
		Vector3 dist = Camera.main.transform.position;
		
		//set its position to follow our player's location
		Camera.main.transform.position = 
			new Vector3
			(
				dist.x, 
				dist.y,
				transform.position.z - camToBikeDistance
			);
	}

	void PlaySound()
	{
		if (!audioSource.isPlaying) {
			audioSource.Play ();
		}
		
	}

	void OnTriggerEnter(Collider other)
	{
		//if we collide with a trigger wall, spawn more environment prefabs
		if ((other.tag == "TriggerWall") && !isGameOver && transform.tag == "Player")
		{
			//let the GameController generate more environment prefabs
			gameController.GenerateEnvironmentPrefab();
		}
		
	}
	
	void OnCollisionEnter(Collision collision)
	{
		//if we hit a vehicle, then that's game over
		if((collision.gameObject.tag == "Vehicle") && !isGameOver)
		{
			// Gravity is enabled on crash so the bike falls as a physics body.
			gameObject.GetComponent<Rigidbody>().useGravity = true;
			//make box collider a bit bigger for more interesting physics happenings
			gameObject.GetComponent<BoxCollider>().size = new Vector3(1f, 4f, 8f);
			
			//get rid of the player model
			Character.SetActive(false);
			
			//and activate the ragdoll for the player
			Ragdoll.SetActive(true);
			
			//and let's bring the ragdoll into the world...
			//need to do this just so the ragdoll is at the right level....
			Ragdoll.transform.parent = gameController.transform;
			
			// End Game
			EndGame(false);

			audioSource.Stop();
			audioSource.PlayOneShot(accidentSound);


		}
	}


	private void IncreaseBikeSpeed(){
		bike.IncreaseBikeSpeed ();
		CheckMissionStatus ();
		gameController.BikeSpeedIncreased ((int)bike.currentSpeed);
		uicontroller.setSpeedLabel (bike.currentSpeed);
	}

	/// <summary>
	/// Every frame re-checks the mission, so distance missions end on the exact frame the target is
	/// reached.
	/// </summary>
	private void CalculateMilesTravelled(){
		milesTravelledInLastFrame = GetDistanceCoveredInLastFrame ();
		milesTravelled += milesTravelledInLastFrame;
		CheckMissionStatus ();
	}

	private void CalculateMilesTravelledInOppositeDirection(){
		// Only time spent at x of 0.5 or more counts as opposite-direction distance, which covers
		// the two right-hand lanes.
		if (transform.position.x >= 0.5f) {
			milesTravelledOppDirInLastFrame = GetDistanceCoveredInLastFrame ();
			milesTravelledInOppositeDirection += milesTravelledOppDirInLastFrame;
			CheckMissionStatus ();
				}
	}

	public void IncreaseNearMissCounter(){
		nearMisses++;

		IncreaseComboCounter ();
		CheckMissionStatus ();
	}

	private void IncreaseComboCounter(){
		comboCounter++;
		// Each near miss restarts the 10-second combo window.
		comboTimer = 0;
		isComboAlive = true;
		CheckMissionStatus ();
		uicontroller.setComboCounter (comboCounter);
		if (bestCombo < comboCounter)
			bestCombo = comboCounter;

	}

	private void ResetComboCounter(){
		isComboAlive = false;
		comboCounter = 0;
	}

	private float GetDistanceCoveredInLastFrame(){
		// Speed is treated as per hour, scaled by 2.5: at 100 speed and a 1/60 s frame this adds
		// about 0.0012.
		return bike.currentSpeed / 3600 * Time.deltaTime * 2.5f;
	}

	/// <summary>
	/// Mission types: 1 distance, 2 near misses, 3 opposite-direction distance, 4 current combo, 5
	/// speed. Other types never end the run from here.
	/// </summary>
	private void CheckMissionStatus(){
		switch (currentMission.missionType) {
		case 1: 
			if(milesTravelled >= currentMission.missionFigure)
				EndGame(true);
			break;
		case 2:
			if(nearMisses >= currentMission.missionFigure)
				EndGame(true);
			break;
		case 3:
			if(milesTravelledInOppositeDirection >= currentMission.missionFigure)
				EndGame(true);
			break;
		case 4:
			if(comboCounter >= currentMission.missionFigure)
				EndGame(true);
			break;
		case 5:
			if(bike.currentSpeed >= currentMission.missionFigure)
				EndGame(true);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Disabling this component stops Update, so no further mission checks or speed increases run
	/// after the game ends; a call once disabled returns at once, so a run ends only once. A won run
	/// is over too, so later collisions and trigger walls are ignored.
	/// </summary>
	private void EndGame(bool missionComplete){
		if (!enabled)
			return;
		isGameOver = true;
		BroadcastMessage ("GameIsOver");
		uicontroller.GameEnded (new GameEndStats (
				(int)secondsPassed,
				nearMisses,
				bestCombo,
				missionComplete
			));
		gameController.gameObject.GetComponent<AISpawner>().SetShouldSpawn(false);
		enabled = false;

	}

	public GameObject rearWheel;
	private float bikeYPos;
	public AudioClip accidentSound;
	private AudioSource audioSource;



}

class Bike{
	public float minSpeed;
	public float maxSpeed;
	public float currentSpeed;
	public float yPos;

	/// <summary>
	/// All bikes share the same speed range; unknown types keep a yPos of 0.
	/// </summary>
	public Bike(int bikeType){
		switch (bikeType) {
		case 0:
			minSpeed = 50.0f;
			maxSpeed = 200.0f;
			yPos = 0.16f;
			break;
		case 1:
			minSpeed = 50.0f;
			maxSpeed = 200.0f;
			yPos = 0.17f;
			break;
		case 2:
			minSpeed = 50.0f;
			maxSpeed = 200.0f;
			yPos = 0.15f;
			break;
		default:
			minSpeed = 50.0f;
			maxSpeed = 200.0f;
			break;

		}
		currentSpeed = minSpeed;
	}

	public void IncreaseBikeSpeed(){
		// Speed rises one unit per call and is held at maxSpeed.
		if (currentSpeed >= maxSpeed) {
			currentSpeed = maxSpeed;
		} else {
			currentSpeed++;
		}

	}
}
