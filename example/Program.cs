using UnityEngine;

// The start: the host's part of the Unity player. It registers the game's two scenes (title and game),
// loads the title scene and reads typed host input until quit.
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Host.LoadScene(0);
		Host.Play(System.Console.In, System.Console.Out);
	}
}
