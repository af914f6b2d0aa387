// The start's scenes: builds the menu (0) and the three rides (1 suburban, 2 desert, 3 snow) as
// Unity would load them from the editor's scene files, with the objects, tags, components and
// inspector values that the scripts look up. Road pieces, bikes and vehicles are blank boxes.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each level number maps to a builder that Engine.Load runs after clearing the old scene. Levels 1
/// to 3 share Ride, which tells them apart through Application.loadedLevel; Load has already set it
/// to the new level when the builder runs.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.Register(0, Menu);
		for (int level = 1; level <= 3; level++)
			Engine.Register(level, Ride);
	}

	/// <summary>
	/// Every new GameObject joins the running scene at once. The parent is set while the object
	/// still sits at the origin, and the parent setter keeps the world position, so the local
	/// position becomes minus the parent's. An inactive object, and any child of one, is left out
	/// of Engine.Objects, so it stays off the screen and out of FindWithTag.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent?.transform;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// An inactive label keeps its text but is not listed on the screen until it and its parents
	/// are shown.
	/// </summary>
	static Text Label(string name, GameObject parent, string text = "", bool active = true)
	{
		Text label = Make(name, parent, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The Host's click command finds a button by object name among the shown objects and runs this
	/// action directly, so when two shown buttons share a name, the first one created is clicked.
	/// </summary>
	static Button Click(string name, GameObject parent, Action onClick, bool active = true)
	{
		Button button = Make(name, parent, active).AddComponent<Button>();
		button.onClick = onClick;
		return button;
	}

	/// <summary>
	/// An image holds no state; the screen lists only its object's name.
	/// </summary>
	static Image Picture(string name, GameObject parent) => Make(name, parent).AddComponent<Image>();

	/// <summary>
	/// The center is raised by half the height, so the box rests on the object's position instead
	/// of straddling it. For example, a car of height 1.5 at y 0.15 spans y 0.15 to 1.65.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = new Vector3(0, size.y / 2, 0);
		box.isTrigger = trigger;
		return box;
	}

	static void Menu()
	{
		// The Animator starts disabled; after a tap the tests find it enabled.
		GameObject camera = Make("Main Camera", tag: "MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<Animator>().enabled = false;
		camera.AddComponent<DataManagerScript>();

		GameObject stage = Make("Stage");
		stage.AddComponent<StageRotatorScript>();
		// The bikes sit under the stage. The lock images of bikes 1 and 2 are children of those
		// bikes, so hiding a bike also hides its lock.
		var bikes = new GameObject[3];
		for (int i = 0; i < 3; i++)
			bikes[i] = Make("Bike " + i, stage);

		GameObject canvas = Make("Canvas");
		MenuUIController menu = canvas.AddComponent<MenuUIController>();
		menu.googleAnalytics = canvas.AddComponent<GoogleAnalyticsV4>();
		menu.Bikes = bikes;
		// Prices line up with Bikes by index: bike 0 is free, bike 1 costs 1500 and bike 2 costs
		// 2500.
		menu.BikePrice = new[] { 0, 1500, 2500 };
		menu.KatanaRemovableItems = new[] { Picture("Bike1Lock", bikes[1]).gameObject };
		menu.SuzukiRemovableItems = new[] { Picture("Bike2Lock", bikes[2]).gameObject };
		menu.TouchToStartLbl = Label("TouchToStartLbl", canvas, "Touch to start").gameObject;
		// Created hidden, as are the Next, Previous and Play buttons that share ObjectsToHide with
		// it; the tests see Next, Previous and Play appear one second after the first tap.
		menu.currencyLabel = Label("currencyLabel", canvas, active: false);
		menu.NextBikeButton = Click("Next", canvas, menu.NextBikeButtonClicked, false).gameObject;
		menu.PreviousBikeButton = Click("Previous", canvas, menu.PreviousBikeButtonClicked, false).gameObject;
		menu.ObjectsToHide = new[] { menu.currencyLabel.gameObject, Click("Play", canvas, menu.PlayButtonPressed, false).gameObject, menu.NextBikeButton, menu.PreviousBikeButton };
		menu.maxSpeedText = Label("maxSpeedText", canvas);

		// Every purchase goes through ShowConfirmationDialog with a key: "Bike" here, and the
		// scenery name for the ride choices. One Yes/No dialog therefore confirms both kinds of
		// purchase.
		menu.BuyBikeButton = Click("Buy", canvas, () => menu.ShowConfirmationDialog("Bike")).gameObject;
		// A child of the Buy button, so it disappears whenever the button does.
		menu.BuyButtonText = Label("BuyButtonText", menu.BuyBikeButton, "Buy");
		menu.BuyBikeCurrIcon = Picture("BuyBikeCurrIcon", canvas).gameObject;
		menu.BuyBikeCurrencyLabel = Label("BuyBikeCurrencyLabel", canvas);

		// Yes and No are active themselves but stay hidden until this parent dialog is activated.
		menu.buyConfirmationDialog = Make("buyConfirmationDialog", canvas, false);
		Click("Yes", menu.buyConfirmationDialog, menu.confirmBuy);
		Click("No", menu.buyConfirmationDialog, menu.ConfirmationCancelButtonPressed);

		GameObject dialog = menu.environmentSelectionDialog = Make("environmentSelectionDialog", canvas, false);
		Click("Suburb", dialog, () => menu.ShowConfirmationDialog("Suburb"));
		GameObject desert = Click("Desert", dialog, () => menu.ShowConfirmationDialog("Desert")).gameObject;
		// Each price label is a child of its scenery button and is passed over as a removable
		// item; once the desert is bought, the tests find DesertPrice gone while the Desert button
		// stays.
		menu.DesertRemovableItems = new[] { Label("DesertPrice", desert, "1000").gameObject };
		GameObject snow = Click("Snow", dialog, () => menu.ShowConfirmationDialog("Snow")).gameObject;
		menu.SnowRemovableItems = new[] { Label("SnowPrice", snow, "2000").gameObject };
		Click("Back", dialog, menu.EnviornmentDialogBackButtonClicked);

		menu.LoadingDialog = Label("LoadingDialog", canvas, "Loading...", false).gameObject;
	}

	/// <summary>
	/// No game code runs while the scene is built. Scripts get Start only on the first Engine.Frame
	/// after the load, so every field set below is in place before any Start reads it.
	/// </summary>
	static void Ride()
	{
		GameObject camera = Make("Main Camera", tag: "MainCamera");
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 3, -6);
		// The point where traffic enters, about 60 ahead of the bike, moving with the camera.
		Transform spawnPoint = Make("SpawnPoint", camera).transform;
		// Set after parenting, in world terms: the camera is at (0, 3, -6), so the stored local
		// offset is (0, -3, 66), and the point follows wherever the camera moves.
		spawnPoint.position = new Vector3(0, 0, 60);

		GameObject controller = Make("GameController", tag: "GameController");
		controller.AddComponent<DataManagerScript>();
		controller.AddComponent<MissionScript>();
		EnvironmentGenerator generator = controller.AddComponent<EnvironmentGenerator>();
		generator.arrSuburbPrefabs = RoadPieces("Suburb");
		generator.arrDesertPrefabs = RoadPieces("Desert");
		generator.arrSnowPrefabs = RoadPieces("Snow");
		AISpawner spawner = controller.AddComponent<AISpawner>();
		spawner.refObj = spawnPoint;
		// The car is built in the scene and then handed to Engine.Prefab, which drops it and its
		// script from the running lists. It serves only as a template, and each Instantiate copy
		// gets its own unstarted script.
		GameObject car = Make("Car", tag: "Vehicle");
		Box(car, new Vector3(1.8f, 1.5f, 4));
		car.AddComponent<AIVehicleController>();
		spawner.vehicles = new[] { Engine.Prefab(car) };
		GameController game = controller.AddComponent<GameController>();
		// All three bikes are built hidden, so FindWithTag("Player") finds only a bike that has
		// been activated.
		game.Bikes = new GameObject[3];
		for (int i = 0; i < 3; i++)
			game.Bikes[i] = Bike(i);
		generator.googleAnalytics = controller.AddComponent<GoogleAnalyticsV4>();

		RideUI();
		// Only level 3 gets the snow object, whose texture is blank.
		if (Application.loadedLevel == 3)
			Make("Snow").AddComponent<SnowScript>().SnowTexture = new Texture2D();
	}

	// Each piece is 200 long, with a trigger wall across the road half way along.
	static GameObject[] RoadPieces(string scenery)
	{
		// Three variants per scenery, named "<scenery> road 1" to 3, each with its own trigger
		// wall.
		var pieces = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			pieces[i] = Make(scenery + " road " + (i + 1));
			GameObject wall = Make("TriggerWall", pieces[i], tag: "TriggerWall");
			// The piece is still at the origin, so the wall's world z of 100 is also its local
			// offset; a copy placed at z 200 has its wall at z 300.
			wall.transform.position = new Vector3(0, 0, 100);
			// A trigger 12 wide, 10 high and 1 deep. It fires OnTriggerEnter only when a box that
			// sits under a Rigidbody, such as the bike or its near-miss zone, first overlaps it.
			Box(wall, new Vector3(12, 10, 1), true);
			// Dropped from the running scene, so these pieces exist only as templates for
			// Instantiate.
			Engine.Prefab(pieces[i]);
		}
		return pieces;
	}

	static GameObject Bike(int number)
	{
		GameObject bike = Make("Bike " + number, active: false, tag: "Player");
		// The Rigidbody lets the boxes of the bike and its children start collisions and triggers
		// in StepPhysics, which moves the bike by its velocity each frame. Boxes under one root
		// are never tested against each other, so the zone never triggers on its own bike.
		bike.AddComponent<Rigidbody>();
		Box(bike, new Vector3(0.8f, 1.5f, 2));
		bike.AddComponent<AudioSource>();
		BikeController controller = bike.AddComponent<BikeController>();
		// Matches the tests' check that the camera stays 6 behind the bike along z.
		controller.camToBikeDistance = 6;
		controller.turnSpeed = 1;
		controller.tilt = 10;
		controller.Character = Make("Character", bike);
		// Hidden until a crash; the tests take its showing as the sign of one.
		controller.Ragdoll = Make("Ragdoll", bike, false);
		controller.rearWheel = Make("RearWheel", bike);
		controller.accidentSound = new AudioClip();
		// Reaches into the next lane, 2.5 away, but not the one beyond.
		GameObject zone = Make("NearMissZone", bike);
		// Centred on the bike, the box spans x ±2.9. A 1.8-wide car 2.5 to the side covers x 1.6
		// to 3.4 and overlaps it; a car 5 to the side covers 4.1 to 5.9 and does not.
		Box(zone, new Vector3(5.8f, 1.5f, 4), true);
		zone.AddComponent<NearMissCounterScript>();
		return bike;
	}

	static void RideUI()
	{
		// The tag lets the tests find the ride canvas with FindWithTag.
		GameObject canvas = Make("Canvas", tag: "UIController");
		UIControllerScript ui = canvas.AddComponent<UIControllerScript>();
		ui.speedText = Label("speedText", canvas);
		ui.missionLabel = Label("missionLabel", canvas);
		// Hidden parent of the combo counter and slider, so both stay off the screen until the
		// dialog is activated.
		ui.comboDialog = Make("comboDialog", canvas, false);
		ui.comboCounter = Label("comboCounter", ui.comboDialog);
		ui.comboSlider = Make("comboSlider", ui.comboDialog).AddComponent<Slider>();
		ui.PauseButton = Click("Pause", canvas, ui.ShowPauseDialog);

		ui.PauseScreen = Make("PauseScreen", canvas, false);
		ui.missionLabelPauseScreen = Label("missionLabelPauseScreen", ui.PauseScreen);
		Click("Resume", ui.PauseScreen, ui.HidePauseDialog);

		// Hidden at first, so none of the end labels below are listed until this screen is shown.
		GameObject end = ui.GameEndScreen = Make("GameEndScreen", canvas, false);
		ui.GameEndTitle = Label("GameEndTitle", end, "Game Over");
		ui.timeLbl = Label("timeLbl", end);
		ui.timeCurrLbl = Label("timeCurrLbl", end);
		ui.nearmissLbl = Label("nearmissLbl", end);
		ui.nearMissCurrLbl = Label("nearMissCurrLbl", end);
		ui.bestComboLbl = Label("bestComboLbl", end);
		ui.bestComboCurrLbl = Label("bestComboCurrLbl", end);
		ui.missionLbl = Label("missionLbl", end);
		ui.missionCurrLbl = Label("missionCurrLbl", end);
		ui.totalCurrLbl = Label("totalCurrLbl", end);
		GameObject next = Click("Continue", end, ui.ReloadNextButtonClicked).gameObject;
		// Both images sit under the Continue button. The tests find reloadImage after a crash and
		// nextImage after a met mission.
		ui.reloadImage = Picture("reloadImage", next);
		ui.nextImage = Picture("nextImage", next);
		Click("Home", end, ui.HomeButtonClicked);
	}
}
