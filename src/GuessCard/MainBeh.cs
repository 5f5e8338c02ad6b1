/*
 * On Start, begins the game logic and, in speed mode, the timer. Each time the event becomes
 * complete, the score is added and reloaded.
 */
using Microsoft.FSharp.Core;
using System;
using UniRx;
using UnityEngine;


namespace GuessCard
{
	[Serializable]
	public class MainBeh : MonoBehaviour
	{
	    //UNITY EVENTS
	    public void Awake()
	    {
		// DistinctUntilChanged on evt makes the score be added once per change into a complete
		// event, not on every model update.
		ReactUtl.bind(Game.logicChanges.DistinctUntilChanged(l => l.evt)
		    .Where(l => l.evt.IsComplete), this,
		    FSharpFunc<Logic.Model, Microsoft.FSharp.Core.Unit>.FromConverter(l => {
			Game.addScore(l);
			Game.loadScore();
			return null; }));
	    }

	    public void Start()
	    {
		Game.updateLogic(Logic.Action.Start);
		
		if (GameConstants.isSpeed) Game.updateTimer(Timer.Action.Start);
	    }
	}
}
