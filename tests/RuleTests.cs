/*
 * Checks the game's rules by driving the running game through Play and Commands: the score display
 * and season changes, spawning at a dead end, keeping the high score, and the leaderboard and
 * achievements sign-in chain. Each test first clears the static Host, PlayerPrefs and ScoreManager
 * state through Play.Reset or Play.Start, and the assembly runs tests one at a time because they
 * share that state. Points arrive as IncreaseScore messages, taps and waits go through
 * Commands.Run, and Play.Output captures what is printed.
 */
using System;
using System.Collections.Generic;
using Reign;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the game rests on.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// The score goes 9, then 30, then 123: 30, plus one point from the hop, plus 92 messages. With
    /// four seasons, the test expects one step by 30 and, by 123, a wrap back to the first.
    /// </summary>
    [Fact]
    public void ScoreShowsOneTwoOrThreeDigitsAndTheSeasonMovesEveryThirtyAndWraps()
    {
        Play.Start();
        Score score = Score.Instance;
        Material[] seasons = LoadSeason.Instance.Seasons;
        int first = Array.IndexOf(seasons, LoadSeason.Instance.GetSeason());

        for (int i = 0; i < 9; i++)
            score.SendMessage("IncreaseScore");
        Assert.True(score.OnesDigit.Digits[9].activeSelf);
        Assert.False(score.TensDigit.gameObject.activeSelf);
        Play.Near(Vector3.zero, score.OnesDigit.transform.localPosition);
        for (int i = 0; i < 21; i++)
            score.SendMessage("IncreaseScore");
        Assert.True(score.OnesDigit.Digits[0].activeSelf);
        Assert.True(score.TensDigit.Digits[3].activeSelf);
        Assert.False(score.HundredsDigit.gameObject.activeSelf);
        // With two digits shown, each sits 0.275 off centre; with three, the outer digits sit 0.55
        // off and the tens digit is centred.
        Play.Near(new Vector3(0.275f, 0f, 0f), score.OnesDigit.transform.localPosition);
        Play.Near(new Vector3(-0.275f, 0f, 0f), score.TensDigit.transform.localPosition);
        Assert.Same(seasons[(first + 1) % 4], LoadSeason.Instance.GetSeason());
        // Platforms present before the hop are recorded, so the one spawned after it can be picked
        // out. It must take the new season while the ground keeps the season read at the start.
        List<GameObject> before = new List<GameObject>(GameObject.FindGameObjectsWithTag("Platform"));
        Play.Hop();
        GameObject spawned = null;
        Play.Until(() => (spawned = Array.Find(GameObject.FindGameObjectsWithTag("Platform"), platform => !before.Contains(platform))) != null);
        Assert.Same(seasons[(first + 1) % 4], spawned.GetComponent<Renderer>().material);
        Assert.Same(seasons[first], Play.Find("Ground").GetComponent<Renderer>().material);
        for (int i = 0; i < 92; i++)
            score.SendMessage("IncreaseScore");
        Assert.True(score.OnesDigit.Digits[3].activeSelf);
        Assert.True(score.TensDigit.Digits[2].activeSelf);
        Assert.True(score.HundredsDigit.Digits[1].activeSelf);
        Play.Near(new Vector3(0.55f, 0f, 0f), score.OnesDigit.transform.localPosition);
        Play.Near(Vector3.zero, score.TensDigit.transform.localPosition);
        Play.Near(new Vector3(-0.55f, 0f, 0f), score.HundredsDigit.transform.localPosition);
        Assert.Same(seasons[first], LoadSeason.Instance.GetSeason());
    }

    /// <summary>
    /// The chain's last platform is walled in on every free side; once one wall goes, it spawns there.
    /// </summary>
    [Fact]
    public void DeadEndClearsItsFlagAndSpawnsOnceASlotIsFree()
    {
        Play.Start();
        Commands.Run("wait 2");
        // The last platform in Host.Objects is taken as the chain's end, and the start platform's
        // reservation object is copied to make the walls.
        GameObject last = Host.Objects.FindLast(go => go.tag == "Platform");
        GameObject reservation = Play.Find("Start Platform").GetComponent<Platform>().PlatformSpaceReservation;
        List<GameObject> walls = new List<GameObject>();
        foreach (Vector3 side in new[] { Vector3.forward, Vector3.right, -Vector3.forward, -Vector3.right })
        {
            // Neighbouring slots lie 2.4 units away along each axis, so a platform at (0,0,4.8)
            // has its forward slot at (0,0,7.2). Only slots with no platform within 0.01 get a
            // wall.
            Vector3 slot = last.transform.position + side * 2.4f;
            if (!Array.Exists(GameObject.FindGameObjectsWithTag("Platform"), p => Vector3.Distance(p.transform.position, slot) < 0.01f))
                walls.Add((GameObject)UnityEngine.Object.Instantiate(reservation, slot, Quaternion.identity));
        }

        Assert.Contains("Dead End, Call the police!", Play.Output(() => Play.Hop()));
        // The test needs at least one free side. The first wall's position is kept before the wall
        // is destroyed, so the platform spawned there can be matched.
        Vector3 freed = walls[0].transform.position;
        UnityEngine.Object.Destroy(walls[0]);
        Commands.Run("wait 3");
        Assert.Contains(GameObject.FindGameObjectsWithTag("Platform"), p => Vector3.Distance(p.transform.position, freed) < 0.01f);
    }

    [Fact]
    public void HighScoreKeepsTheBestOnALowerScore()
    {
        // Starting from a saved best of 5 and dying at once with 0, the lower score must leave
        // both the shown best and the saved value at 5.
        Play.Start("HighScore", 5);
        Play.Die();

        Assert.Equal("Best: 5", Play.Find("Best Score").GetComponent<TextMesh>().text);
        Assert.Equal(5, PlayerPrefs.GetInt("HighScore", 0));
    }

    /// <summary>
    /// A failed Init stops the chain; a first tap on achievements signs in and opens them; a
    /// remembered sign-in signs in at Start, and a tap then opens the board without a report; signed
    /// out again, a tap signs in and opens the board or the achievements.
    /// </summary>
    [Fact]
    public void LeaderboardChainOnFailedInitFirstSignInAndRememberedSignIn()
    {
        Play.Reset();
        Commands.Start();
        // Called straight after Start, with no frame run, the chain prints Init failed and the
        // player stays signed out. After one frame, an Achievements click signs in.
        Assert.Contains("Init failed", Play.Output(() => LeaderboardsAndAchievements.Instance.ShowLeaderboard()));
        Assert.False(ScoreManager.IsAuthenticated);
        Host.Frame();
        Assert.Contains("[achievements page]", Play.Output(() => Commands.Run("click Achievements")));
        Assert.True(ScoreManager.IsAuthenticated);

        Play.Reset();
        // With this saved flag set, one frame after Start is enough to be signed in without a tap,
        // so the board opens without a report and with no score.
        PlayerPrefs.SetInt("HasScoreDescInitializedEver", 1);
        Commands.Start();
        Host.Frame();
        Assert.True(ScoreManager.IsAuthenticated);
        string page = Play.Output(() => Commands.Run("click Leaderboard"));
        Assert.Contains("[scores page] High Scores: no score", page);
        Assert.DoesNotContain("reported", page);

        // Signed out since Start: a tap signs in again and opens the page.
        ScoreManager.Reset();
        // After signing in through a tap, the board shows a score of 0 rather than no score.
        Assert.Contains("[scores page] High Scores: 0", Play.Output(() => Commands.Run("click Leaderboard")));
        ScoreManager.Reset();
        Assert.Contains("[achievements page]", Play.Output(() => Commands.Run("click Achievements")));
    }
}
