/*
 * Drives the game end to end through Host.Do commands and checks the results in three places: the
 * text screen, shown objects found through Engine.Objects and tags, and saved data read back by
 * fresh DataManagerScript instances. xUnit builds a new GameTests for every test. The constructor
 * clears the in-memory prefs, the time scale and the input before Host.Begin reloads the menu,
 * because all of these are static and would otherwise carry over from the test before. The helpers
 * build on one another: Suburb gets from the menu into the first ride, NoTraffic empties the road,
 * Vehicle places one car, and Crash uses both to end a run. The same shared static engine is why
 * parallel test runs are switched off.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test begins as a new player at the menu that `dotnet run` shows, and plays through the
// start's scenes with the same commands a player types.
public class GameTests
{
	/// <summary>
	/// Each use makes a new instance with new and never attaches it to an object, so it is in no
	/// scene and never started. Comparing values across two such instances shows what was saved,
	/// not what one instance holds.
	/// </summary>
	static DataManagerScript Data => new DataManagerScript();

	public GameTests()
	{
		ZPlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Input.acceleration = Vector3.zero;
		Input.keysHeld.Clear();
		Host.Begin();
	}

	/// <summary>
	/// Only the last command's screen comes back; with no commands the result is null.
	/// </summary>
	static string Play(params string[] commands)
	{
		string screen = null;
		foreach (string command in commands)
			screen = Host.Do(command);
		return screen;
	}

	/// <summary>
	/// Looks only at shown objects, so null means hidden or missing; when names repeat, the first
	/// one created wins.
	/// </summary>
	static GameObject Shown(string name) => Engine.Objects.FirstOrDefault(go => go.name == name);

	/// <summary>
	/// FindWithTag skips hidden objects, so this throws a NullReferenceException when nothing with
	/// the tag is shown.
	/// </summary>
	static T Script<T>(string tag) where T : class => GameObject.FindWithTag(tag).GetComponent<T>();

	/// <summary>
	/// Every bike is built hidden, so this finds only the one bike that the ride has switched on.
	/// </summary>
	static Transform Bike => GameObject.FindWithTag("Player").transform;

	static string Text(string name) => Shown(name)?.GetComponent<UnityEngine.UI.Text>().text;

	/// <summary>
	/// The menu buttons appear one second after the tap. Play opens the scenery choice, and Suburb
	/// asks for level 1, which loads at the end of one of that click's three frames.
	/// </summary>
	static void Suburb() => Play("tap", "wait 1", "click Play", "click Suburb");

	// Stops the spawner after its first wave, sent far behind the bike, where it goes back to the pool.
	static void NoTraffic()
	{
		AISpawner spawner = Script<AISpawner>("GameController");
		spawner.SetShouldSpawn(false);
		// The spawn point normally moves along under the camera; a new unparented object at z
		// -1000 stays where it is put.
		spawner.refObj = new GameObject("Behind").transform;
		spawner.refObj.position = new Vector3(0, 0, -1000);
		// The first wave is due just after three seconds into the ride, so 3.1 s lets it appear
		// before spawning stays off.
		Host.Do("wait 3.1");
	}

	// Puts a pooled vehicle on the road at x, that far ahead of the bike, at the slowest speed.
	static void Vehicle(float x, float ahead)
	{
		// Takes the first inactive vehicle in scene order and throws when none is left in the
		// pool.
		AIVehicleController car = Engine.Objects.Select(go => go.GetComponent<AIVehicleController>()).First(c => c != null && !c.isActivated);
		car.ActivateVehicle();
		car.vehicleSpeed = 3;
		car.transform.position = new Vector3(x, 0.15f, Bike.position.z + ahead);
	}

	static void Crash()
	{
		NoTraffic();
		Vehicle(0, 12);
		// Steps of 0.05 s, at most 100 of them (five seconds), stop as soon as the ragdoll is
		// shown after the car placed 12 ahead at x 0.
		for (int i = 0; i < 100 && Shown("Ragdoll") == null; i++)
			Host.Do("wait 0.05");
	}

	[Fact]
	public void SavedDataStartsAsNewPlayerAndReadsBack()
	{
		// A new player has bike 0, no currency and mission 0, and bike 0 and scenery 0 already
		// count as bought.
		Assert.Equal((0, 0, 0), (Data.GetSelectedBikeNumber(), Data.GetCurrency(), Data.GetCurrentMission()));
		Assert.True(Data.isThisBikeBought("0") && Data.isThisEnvBought("0"));
		// Bike numbers act as keys, not indexes into the three bikes: 10 is stored like any other,
		// and buying it does not mark bike 1.
		Data.BuyThisBike(10);
		Assert.True(Data.isThisBikeBought("10"));
		Assert.False(Data.isThisBikeBought("1"));
		Data.SetCurrency(120);
		Data.SetCurrentmission(7);
		Assert.Equal((120, 7), (Data.GetCurrency(), Data.GetCurrentMission()));
	}

	[Fact]
	public void TapStartsCameraAndShowsMenuOneSecondLater()
	{
		Host.Do("tap");
		Assert.True(Camera.main.GetComponent<Animator>().enabled);
		Assert.Null(Text("TouchToStartLbl"));
		// After 0.9 s Play is still hidden; 0.1 s more, one second in all, shows it, with the
		// buttons listed in creation order.
		Assert.DoesNotContain("Play", Host.Do("wait 0.9"));
		Assert.Contains("buttons: Next, Previous, Play", Host.Do("wait 0.1"));
	}

	[Fact]
	public void BrowsingStopsAtTheEndsAndSelectsOnlyOwnedBikes()
	{
		// Previous at bike 0 stays on bike 0. Next shows bike 1's price of 1500 and a Buy button
		// but leaves bike 0 selected, because bike 1 is not owned. Two more clicks stop at bike 2,
		// and once bike 1 is owned, going back selects it.
		Play("tap", "wait 1", "click Previous");
		Assert.NotNull(Shown("Bike 0"));
		string screen = Play("click Next");
		Assert.Contains("BuyBikeCurrencyLabel: 1500", screen);
		Assert.Contains("Buy", screen);
		Assert.Equal(0, Data.GetSelectedBikeNumber());
		Play("click Next", "click Next");
		Assert.NotNull(Shown("Bike 2"));
		Data.BuyThisBike(1);
		Assert.DoesNotContain("Buy", Play("click Previous"));
		Assert.Equal(1, Data.GetSelectedBikeNumber());
	}

	[Fact]
	public void BuyingABikeTakesItsPriceAndSelectsIt()
	{
		// With no currency, Buy opens no dialog. With 2000, No closes the dialog, and Yes takes
		// 1500, leaving 500, removes the lock and the Buy button, and selects bike 1.
		Play("tap", "wait 1", "click Next", "click Buy");
		Assert.Null(Shown("Yes"));
		Data.SetCurrency(2000);
		Play("click Buy", "click No");
		Assert.Null(Shown("Yes"));
		string screen = Play("click Buy", "click Yes");
		Assert.Equal(500, Data.GetCurrency());
		Assert.Contains("currencyLabel: 500", screen);
		Assert.True(Data.isThisBikeBought("1"));
		Assert.Null(Shown("Bike1Lock"));
		Assert.Equal(1, Data.GetSelectedBikeNumber());
		Assert.Null(Shown("Buy"));
	}

	[Fact]
	public void DesertIsBoughtOnceThenLoads()
	{
		// Back closes the scenery dialog. Buying the desert with exactly 1000 leaves 0 and keeps
		// the menu loaded; only the next click on Desert loads level 2.
		Play("tap", "wait 1", "click Play", "click Back");
		Assert.Null(Shown("Suburb"));
		Play("click Play", "click Desert");
		Assert.Null(Shown("Yes"));
		Data.SetCurrency(1000);
		Play("click Desert", "click Yes");
		Assert.Equal(0, Data.GetCurrency());
		Assert.Null(Shown("DesertPrice"));
		Assert.Equal(0, Application.loadedLevel);
		Play("click Desert");
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void RideUsesSavedBikeAndMissionSpeedsUpAndKeepsToTheRoad()
	{
		Data.BuyThisBike(2);
		Data.setSelectedBike(2);
		// Mission index 28 is the fourth type in the last block of five, so its text is a 30
		// combo; the bike starts the ride at 50 mph.
		Data.SetCurrentmission(28);
		Suburb();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("Bike 2", Bike.gameObject.name);
		Assert.Equal("Perform 30 combo", Text("missionLabel"));
		Assert.Equal("50 mph", Text("speedText"));
		NoTraffic();
		int speed = int.Parse(Text("speedText").Split(' ')[0]);
		Play("tilt 1", "wait 6");
		// Full tilt adds 5 to 6 mph over 6 s and stops the bike at x 4 or -4. The camera stays 6
		// behind along z, and 150 s later the speed holds at 200 mph.
		Assert.InRange(int.Parse(Text("speedText").Split(' ')[0]), speed + 5, speed + 6);
		Assert.Equal(4f, Bike.position.x);
		Play("tilt -1", "wait 5");
		Assert.Equal(-4f, Bike.position.x);
		Assert.Equal(Bike.position.z - 6, Camera.main.transform.position.z, 3);
		Play("wait 150");
		Assert.Equal("200 mph", Text("speedText"));
	}

	[Fact]
	public void CrossingATriggerWallLaysTheNextPiece()
	{
		Suburb();
		NoTraffic();
		// Only pieces at y 0 count. The first lies at 0; 8 s later, after the bike has crossed
		// that piece's wall at z 100, the next one lies at 200.
		float[] Laid() => Engine.Objects.Where(go => go.name.StartsWith("Suburb road") && go.transform.position.y == 0).Select(go => go.transform.position.z).OrderBy(z => z).ToArray();
		Assert.Equal(new[] { 0f }, Laid());
		Play("wait 8");
		Assert.Equal(new[] { 0f, 200f }, Laid());
	}

	[Fact]
	public void TrafficArrivesAfterThreeSecondsAndIsPooledOnceBehind()
	{
		Suburb();
		AIVehicleController[] Active() => Engine.Objects.Select(go => go.GetComponent<AIVehicleController>()).Where(c => c != null && c.isActivated).ToArray();
		// No car by 2.9 s. By 3.1 s each active car sits at one of five x values, within 3 of the
		// spawn point along z.
		Play("wait 2.9");
		Assert.Empty(Active());
		Play("wait 0.2");
		float spawnZ = Script<AISpawner>("GameController").refObj.position.z;
		Assert.All(Active(), car => Assert.Contains(car.transform.position.x, new[] { -3.95f, -1.45f, -1.2f, 1.4f, 3.87f }));
		Assert.All(Active(), car => Assert.InRange(car.transform.position.z, spawnZ - 3, spawnZ + 3));
		AIVehicleController behind = Active()[0];
		// A car moved 6 behind the bike is switched off within 0.1 s and parked at y -100.
		behind.transform.position = new Vector3(0, 0.15f, Bike.position.z - 6);
		Host.Do("wait 0.1");
		Assert.False(behind.isActivated);
		Assert.Equal(-100f, behind.transform.position.y);
	}

	[Fact]
	public void NearMissStartsAComboThatDiesAfterTenSeconds()
	{
		Suburb();
		NoTraffic();
		// A car 2.5 to the side and 10 ahead falls inside the bike's near-miss zone as the bike
		// passes, starting a 1x combo. Ten seconds with no further near miss take the combo
		// display away.
		Vehicle(2.5f, 10);
		Assert.Contains("comboCounter: 1x", Play("wait 4"));
		Assert.DoesNotContain("comboCounter", Play("wait 10"));
	}

	[Fact]
	public void MetMissionEndsTheRunOnceAndPaysTheTotal()
	{
		Data.SetCurrency(100);
		Data.SetCurrentmission(4);
		Suburb();
		NoTraffic();
		// Mission index 4 is met within 24 s and shows 90 on missionLbl. The mission moves to 5,
		// and the end screen's total is added once to the starting 100. A car placed on the bike
		// afterwards brings no crash.
		string screen = Play("wait 24");
		Assert.Contains("missionLbl: 90", screen);
		Assert.Contains("nextImage", screen);
		Assert.Equal(5, Data.GetCurrentMission());
		Assert.Equal(100 + int.Parse(Text("totalCurrLbl")), Data.GetCurrency());
		Vehicle(Bike.position.x, 0);
		Host.Do("wait 0.1");
		Assert.Null(Shown("Ragdoll"));
	}

	[Fact]
	public void LastMissionGoesBackToTheFinalBlock()
	{
		Data.SetCurrentmission(29);
		Suburb();
		// Ending mission index 29, the last, with GameEndStats' final argument true, sends the
		// player back to 25, the first of the last block of five, within 1.1 s.
		Script<UIControllerScript>("UIController").GameEnded(new GameEndStats(0, 0, 0, true));
		Host.Do("wait 1.1");
		Assert.Equal(25, Data.GetCurrentMission());
	}

	[Fact]
	public void CrashEndsTheRunAndAddsThePayoutTwoSecondsLater()
	{
		// The crash shows the ragdoll, stops spawning and brings the end screen two seconds later.
		// The run counts 4 to 5 s, mostly NoTraffic's 3.1 s, and its total, the sum of the three
		// payouts, is added once to the starting 100.
		Data.SetCurrency(100);
		Suburb();
		Crash();
		Assert.NotNull(Shown("Ragdoll"));
		Assert.False(Script<AISpawner>("GameController").shouldSpawn);
		Play("wait 1.9");
		Assert.Null(Shown("GameEndScreen"));
		string screen = Play("wait 0.2");
		Assert.Contains("reloadImage", screen);
		Assert.InRange(int.Parse(Text("timeLbl")), 4, 5);
		Assert.Equal(int.Parse(Text("timeCurrLbl")) + int.Parse(Text("nearMissCurrLbl")) + int.Parse(Text("bestComboCurrLbl")), int.Parse(Text("totalCurrLbl")));
		Assert.Equal(100 + int.Parse(Text("totalCurrLbl")), Data.GetCurrency());
	}

	[Fact]
	public void PauseStopsTimeUntilResume()
	{
		Suburb();
		// While paused for 2 s the bike does not move and the pause screen shows mission 0's text;
		// one second after Resume the bike is more than 5 further on.
		float z = Bike.position.z;
		Assert.Contains("missionLabelPauseScreen: Ride 3 miles", Play("click Pause", "wait 2"));
		Assert.Equal(z, Bike.position.z);
		Play("click Resume", "wait 1");
		Assert.True(Bike.position.z > z + 5);
	}

	[Fact]
	public void ContinueRidesAgainAndHomeGoesToTheMenu()
	{
		Suburb();
		Crash();
		// Continue reloads level 1 at the starting 50 mph; Home goes to the menu, whose currency
		// label then shows the saved amount.
		Assert.Contains("speedText: 50 mph", Play("wait 2.1", "click Continue"));
		Assert.Equal(1, Application.loadedLevel);
		Crash();
		Play("wait 2.1", "click Home");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Contains("currencyLabel: " + Data.GetCurrency(), Play("tap", "wait 1"));
	}

	[Fact]
	public void SnowKeysLowerAndRaiseTheSnowWithinBounds()
	{
		Data.SetCurrency(2000);
		// Buying snow for 2000 and entering level 3 sets the snow amount to 0.6 and the tile to
		// 10. Holding key 1 for a second takes the amount close to 0, and key 2 takes it close to
		// 1, staying within both ends.
		Play("tap", "wait 1", "click Play", "click Snow", "click Yes", "click Snow");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(0.6f, Shader.GetGlobalFloat("_SnowAmount"), 3);
		Assert.Equal(10f, Shader.GetGlobalFloat("_SnowTile"));
		Play("hold 1", "wait 1");
		Assert.InRange(Shader.GetGlobalFloat("_SnowAmount"), 0f, 0.025f);
		Play("release 1", "hold 2", "wait 1");
		Assert.InRange(Shader.GetGlobalFloat("_SnowAmount"), 0.975f, 1f);
	}

	[Fact]
	public void MenuAndEachRideLogTheirScreenNames()
	{
		// Debug.Log writes to Console, so swapping Console.Out captures the analytics lines. Each
		// level is loaded directly and given 0.1 s so its scripts start and log; standard output
		// is put back afterwards.
		var log = new StringWriter();
		System.Console.SetOut(log);
		for (int level = 0; level <= 3; level++)
		{
			Engine.Load(level);
			Host.Do("wait 0.1");
		}
		System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
		string[] expected = { "Menu Screen", "Suburban Screen", "Desert Screen", "Snow Screen" };
		Assert.Equal(expected.Select(name => "Analytics screen: " + name), log.ToString().Split('\n').Where(line => line.StartsWith("Analytics")).Select(line => line.Trim()));
	}

	[Fact]
	public void MissionsComeInTheirOrderWithTheirTexts()
	{
		Suburb();
		var missions = Script<MissionScript>("GameController").missionList;
		Assert.Equal(30, missions.Count);
		Assert.Equal(new[] { "Ride 3 miles", "Perform 5 near miss", "Ride 2 miles in opposite lane", "Perform 3 combo", "Touch 75 mph speed" }, missions.Take(5).Select(m => m.missionText));
		// Mission types cycle from 1 to 5, so index i has type i % 5 + 1; a Mission of type 6 has
		// no text.
		Assert.Equal(Enumerable.Range(0, 30).Select(i => i % 5 + 1), missions.Select(m => m.missionType));
		Assert.Equal("Touch 200 mph speed", missions[29].missionText);
		Assert.Null(new Mission(6, 1).missionText);
	}

	[Fact]
	public void EndStatsPayASecondFivePerNearMissAndTenPerComboStep()
	{
		// 60 s pays 60, 4 near misses at 5 each pay 20, and a best combo of 3 at 10 per step pays
		// 30.
		var stats = new GameEndStats(60, 4, 3, false);
		Assert.Equal((60, 20, 30), (stats.currencyForSeconds, stats.currencyForNearMiss, stats.currencyForBestCombo));
	}
}
