// Scene 1, "Play Mode": the objects, children, tags, components and inspector values that the game
// scripts look up or read, with the buttons wired as the README's table says.
using UnityEngine;
using static Build;

static class PlayModeScene
{
	public static void Build ()
	{
		Add<Game_Instantiator> ("Game Instantiator").GameManager = GameManager ();
	}
}
