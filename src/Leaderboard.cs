/*
 * Abstract ScriptableObject asset that carries a Game Center ID and a GPGS ID, with the highscore
 * supplied by each subclass.
 */
using UnityEngine;

public abstract class Leaderboard : ScriptableObject{
	public string gameCenterID;
	public string gpgsID;
	public abstract int GetHighscore ();
}
