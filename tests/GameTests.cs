using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of scene 0, the game, each played from the start as the typed commands play it.
/// </summary>
public class GameTests
{
    [Fact]
    public void HopLandsOnThePlatformScoresAndMovesTheChainOn()
    {
        Play.Reset();
        PlayerPrefs.SetInt("HasScoreDescInitializedEver", 1);
        Commands.Start();
        Commands.Run("wait 2");
        GameObject start = Play.Find("Start Platform");

        GameObject target = null;
        string output = Play.Output(() => target = Play.Hop());

        Assert.Equal(1, Score.Instance.ScoreValue);
        Assert.True(Score.Instance.OnesDigit.Digits[1].activeSelf);
        Assert.False(Score.Instance.OnesDigit.Digits[0].activeSelf);
        Assert.Contains("achievement Achievement0: 100%", output);
        Assert.Equal(target.transform.position.x, Play.Corgi.transform.position.x, 3);
        Assert.Equal(target.transform.position.z, Play.Corgi.transform.position.z, 3);
        Commands.Run("wait 5");
        Assert.True(start == null);
        Assert.Equal(8, GameObject.FindGameObjectsWithTag("Platform").Length);
        Vector3 rig = Play.Find("Camera Rig").transform.position;
        Assert.True(Vector3.Distance(rig, Play.Corgi.transform.position + Vector3.down) < 0.1f);
        Vector3 chaser = Play.Find("Chaser").transform.position;
        Assert.Equal(Play.Corgi.transform.position.x, chaser.x, 3);
        Assert.Equal(Play.Corgi.transform.position.z, chaser.z, 3);
    }
}
