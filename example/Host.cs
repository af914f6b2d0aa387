// The start: does the host's part of Unity for the game's scripts. It registers the scenes, loads
// the menu, runs frames at 60 a second and turns typed commands into taps, tilts, keys and button
// clicks, printing the screen as text after each one.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	const float Frame = 1f / 60;

	static void Main()
	{
		Begin();
		Console.WriteLine(Screen());
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			Console.WriteLine(Do(line));
	}

	// Registers the scenes and loads the menu, as Unity does at launch.
	public static void Begin()
	{
		Scenes.Register();
		Engine.Load(0);
		Run(3);
	}

	static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
			Engine.Frame(Frame);
	}

	// Carries out one typed command and gives the screen, or a line saying why nothing changed.
	public static string Do(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string verb = words.FirstOrDefault() ?? "";
		string argument = words.Length > 1 ? words[1] : null;
		bool hasNumber = float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float number);
		switch (verb)
		{
			case "tap":
				Engine.Tap();
				break;
			case "click" when argument != null:
				Button button = Engine.Objects.Select(go => go.GetComponent<Button>()).FirstOrDefault(b => b != null && b.gameObject.name == argument);
				if (button == null)
					return "no button " + argument + " is shown";
				button.onClick();
				break;
			case "tilt" when hasNumber:
				Input.acceleration = new Vector3(Math.Clamp(number, -1, 1), 0, 0);
				break;
			case "hold" when argument != null:
				Input.keysHeld.Add(argument);
				break;
			case "release" when argument != null:
				Input.keysHeld.Remove(argument);
				break;
			case "wait" when hasNumber && number >= 0:
				Run((int)Math.Round(number * 60));
				return Screen();
			default:
				return "unknown command: " + line.Trim();
		}
		// A few frames pass, so that what the input started shows.
		Run(3);
		return Screen();
	}

	public static string Screen()
	{
		var screen = new StringBuilder();
		var shown = Engine.Objects.ToList();
		foreach (GameObject go in shown)
		{
			if (go.GetComponent<Text>() is Text text)
				screen.AppendLine(go.name + ": " + text.text);
			if (go.GetComponent<Slider>() is Slider slider)
				screen.AppendLine(go.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
		}
		screen.AppendLine("buttons: " + string.Join(", ", shown.Where(go => go.GetComponent<Button>() != null).Select(go => go.name)));
		screen.Append("images: " + string.Join(", ", shown.Where(go => go.GetComponent<Image>() != null).Select(go => go.name)));
		GameObject bike = GameObject.FindWithTag("Player");
		if (bike != null)
		{
			Vector3 at = bike.transform.position;
			var ahead = shown.Where(go => go.tag == "Vehicle" && go.GetComponent<AIVehicleController>().isActivated)
				.Select(go => (x: go.transform.position.x, distance: go.transform.position.z - at.z))
				.Where(v => v.distance >= 0 && v.distance <= 100).OrderBy(v => v.distance)
				.Select(v => string.Format(CultureInfo.InvariantCulture, "{0:0.00}@{1:0.0}", v.x, v.distance));
			screen.AppendFormat(CultureInfo.InvariantCulture, "\nworld: bike x={0:0.00} z={1:0.0} | vehicles ahead: {2}", at.x, at.z, string.Join(" ", ahead));
			if (Application.loadedLevel == 3)
				screen.AppendFormat(CultureInfo.InvariantCulture, " | snow={0:0.000}", Shader.GetGlobalFloat("_SnowAmount"));
		}
		return screen.ToString();
	}
}
