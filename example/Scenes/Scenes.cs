using UnityEngine;

/// <summary>The game's scenes in build order, each made by its builder as the engine would load its scene file.</summary>
public static partial class Scenes
{
	public const string First = "Intro";

	public static void Register ()
	{
		Engine.AddScene("Intro", Intro);
		Engine.AddScene("directLoad", Menu);
		Engine.AddScene("Level1", Level);
		Engine.AddScene("Level2", Level);
		Engine.AddScene("MiniGame", MiniGame);
	}
}
