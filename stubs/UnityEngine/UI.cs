// Stand-in for the Unity engine's UI module (a host this machine lacks): the widgets the game's
// scripts hold, as plain components. Not Unity's code; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Slider : Behaviour
	{
		public float value;
	}

	public class Image : Behaviour
	{
	}

	public class Button : Behaviour
	{
		// What a click runs; the start wires it, as Unity's inspector does.
		public System.Action onClick;
	}
}
