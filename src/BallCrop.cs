/*
 * A special ball whose emission targets are the balls outside cropRect, tested on their x and y
 * only. It activates and bangs only itself, and turns each other emitted ball into a grey default
 * ball that gives no combo bonus. Its own bang spawns one default ball at its position: grey if
 * that spot lies outside cropRect, otherwise a random level colour. The game reference comes from
 * any of the three PerformGameChanges hooks, and until one of them runs, no replacement or spawn
 * happens.
 */
using System;
using RalmeNex.MySelfieStory2.BallsGame;
using UnityEngine;

public class BallCrop : Ball {

    public Rect cropRect;
	public float addActivationDelay = 0.005f;
    int activationCount;
    Game game;

    public override float ActivationDelay
    {
        get
        {
            // Each read raises the delay, so the Nth read returns the base delay plus
            // addActivationDelay times N; with the default values the first read gives 0.05 +
            // 0.005 = 0.055.
            activationCount++;
            return base.ActivationDelay + addActivationDelay * (activationCount);
        }
    }

    public override bool CheckEmission(Ball ball)
    {
        var pos = new Vector2(ball.GoTransform.position.x, ball.GoTransform.position.y);
        return !cropRect.Contains(pos);
	}

    public override void ActivateEmissionBall(Ball ball)
    {
        if (ball == this)
        {
            ball.Activate();
        }
    }

    public override void PerformEmissionBall(Ball ball, int emissionNum, int comboNum, int scoreMultiplier)
    {
        if (ball == this)
        {
            Bang(emissionNum, comboNum, scoreMultiplier);
        }
        else if (game != null)
        {
            var replacement = game.cupController.ReplaceBall(ball, game.ballPrefabs.GetPrefab(BallType.Default), BallColor.GreyForCrop);
            replacement.bonusForCombo = false;
        }
    }

	protected override void Bang(int emissionNum, int comboNum, int scoreMultiplier){
        base.Bang(emissionNum, comboNum, scoreMultiplier);
		if (game != null)
		{
			var middle = new Vector2(GoTransform.position.x, GoTransform.position.y);
			Ball spawnedBall = game.cupController.SpawnBall(game.ballPrefabs.GetPrefab(BallType.Default), GoTransform.position, true);
			if (!cropRect.Contains(middle))
			{
				spawnedBall.SetColor(BallColor.GreyForCrop);
				spawnedBall.bonusForCombo = false;
			}
            else {
                spawnedBall.SetColor(game.LevelConfig.RandomColor);
            }
		}        
    }

    public override int GetScoreWithComboNum(int comboNum)
    {
        return isActivated ? score : 0;
    }

    public override void SetColor(BallColor color) {
    }

    public override void PerformGameChanges(Game game)
    {
        this.game = game;
    }

    public override void PerformGameChangesOnComboStart(Game game)
    {
        this.game = game;
    }

    public override void PerformGameChangesOnComboFinish(Game game)
    {
        this.game = game;
    }
}
