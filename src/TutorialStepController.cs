/*
 * Base for tutorial steps bound to a balls Game: InitWithGame stores the game and an optional
 * handler, and Terminate runs that handler and drops the game.
 */
using System;
using RalmeNex.MySelfieStory2.BallsGame;
using Debug = UnityEngine.Debug;

public class TutorialStepController : UnityEngine.MonoBehaviour
{
	protected Game game;
	private Action completionHandler;


	public virtual void InitWithGame( Game game, Action completionHandler = null )
	{
		this.completionHandler = completionHandler;
		this.game = game;
	}


	public virtual void Terminate()
	{
		if( completionHandler != null )
		{
			completionHandler();
		}

		game = null;
	}
}
