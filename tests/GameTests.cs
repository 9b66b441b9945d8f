using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// What scene 0, the game, offers, each played from the start as the typed commands play it.
/// </summary>
public class GameTests
{
    [Fact]
    public void RunStartDropsTheCorgiAndSpawnsAReservedChainOfPlatforms()
    {
        Play.Reset();
        Commands.Start();
        Host.Frame();
        // One frame after start, the corgi is at height exactly 32. Two seconds later it must be
        // at the origin with a chase target, and after two more the chain holds eight platforms.
        Assert.Equal(32f, Play.Corgi.transform.position.y);
        Commands.Run("wait 2");

        Play.Near(Vector3.zero, Play.Corgi.transform.position);
        Assert.NotNull(Play.Corgi.GetComponent<Corgi>().ChaseObject);
        Commands.Run("wait 2");
        GameObject[] platforms = GameObject.FindGameObjectsWithTag("Platform");
        List<GameObject> reservations = Host.Objects.FindAll(go => go.name == "Platform Space Reservation(Clone)");
        Assert.Equal(8, platforms.Length);
        foreach (GameObject platform in platforms)
        {
            Vector3 position = platform.transform.position;
            // Each platform needs another one 2.4 units away, to within 0.001, and a reservation
            // object at its own position, so the chain is linked step by step and every spot is
            // reserved.
            Assert.Contains(platforms, other => MathF.Abs(Vector3.Distance(other.transform.position, position) - 2.4f) < 0.001f);
            Assert.Contains(reservations, r => Vector3.Distance(r.transform.position, position) < 0.001f);
        }
    }

    [Fact]
    public void HopLandsOnThePlatformScoresAndMovesTheChainOn()
    {
        Play.Start("HasScoreDescInitializedEver", 1);
        GameObject start = Play.Find("Start Platform");
        // Frames run until the chaser points at a platform; that platform is where the hop must
        // land.
        Play.Until(() => Commands.PlatformUnderChaser() != null);
        GameObject target = Commands.PlatformUnderChaser().gameObject;

        // Two fingers land together, and a third taps during the hop: one jump.
        Touch finger = new Touch { phase = TouchPhase.Began };
        // Two Began touches in one frame plus a tap during the hop must give a single jump, so the
        // score is asserted to be exactly 1 and not 2 or 3.
        string output = Play.Output(() => { Host.Frame(finger, finger); Commands.Run("tap"); Commands.Run("wait 0.4"); });

        Assert.Equal(1, Score.Instance.ScoreValue);
        // The ones digit shows its object for 1 and hides the one for 0.
        Assert.True(Score.Instance.OnesDigit.Digits[1].activeSelf);
        Assert.False(Score.Instance.OnesDigit.Digits[0].activeSelf);
        Assert.Contains("achievement Achievement0: 100%", output);
        Assert.Equal(target.transform.position.x, Play.Corgi.transform.position.x, 3);
        Assert.Equal(target.transform.position.z, Play.Corgi.transform.position.z, 3);
        // After five seconds, the start platform is gone, the chain is back to eight, the camera
        // rig is one unit below the corgi to within 0.1, and the chaser is over the corgi in x and
        // z.
        Commands.Run("wait 5");
        Assert.True(start == null);
        Assert.Equal(8, GameObject.FindGameObjectsWithTag("Platform").Length);
        Vector3 rig = Play.Find("Camera Rig").transform.position;
        Assert.True(Vector3.Distance(rig, Play.Corgi.transform.position + Vector3.down) < 0.1f);
        Vector3 chaser = Play.Find("Chaser").transform.position;
        Assert.Equal(Play.Corgi.transform.position.x, chaser.x, 3);
        Assert.Equal(Play.Corgi.transform.position.z, chaser.z, 3);
    }

    /// <summary>
    /// Plays until every kind has been landed on; each kind is offered only from its score, and the
    /// chaser turns 1.8 degrees a frame, reversed, halved or doubled by the platform under the corgi.
    /// </summary>
    [Fact]
    public void SpecialPlatformsAreOfferedByScoreAndChangeChaserCorgiAndCamera()
    {
        Play.Start();
        // Each name maps to the lowest score at which that kind may first appear. Kinds missing
        // from turn are expected to keep the normal 1.8.
        var fromScore = new Dictionary<string, int> {
            { "Platform(Clone)", 0 }, { "Reverse Rotation Platform(Clone)", 1 }, { "Side To Side Platform(Clone)", 6 },
            { "Front To Back Platform(Clone)", 6 }, { "Slow Down Platform(Clone)", 11 }, { "Speed Up Platform(Clone)", 11 },
            { "Camera Rotation Platform(Clone)", 17 } };
        var turn = new Dictionary<string, float> { { "Reverse Rotation Platform(Clone)", -1.8f }, { "Slow Down Platform(Clone)", 0.9f }, { "Speed Up Platform(Clone)", 3.6f } };
        var seen = new HashSet<GameObject>();
        var landed = new HashSet<string>();
        // The loop hops at most 150 times and stops once all seven kinds have been landed on.
        for (int hop = 0; hop < 150 && landed.Count < fromScore.Count; hop++)
        {
            // A platform is checked only the first time it is seen, against the score at that
            // moment, so each kind is checked when it is spawned.
            foreach (GameObject platform in GameObject.FindGameObjectsWithTag("Platform"))
                if (seen.Add(platform) && platform.name != "Start Platform")
                    Assert.True(Score.Instance.ScoreValue >= fromScore[platform.name], platform.name + " at " + Score.Instance.ScoreValue);
            // The predicate favors kinds not yet landed on; the returned platform is the one
            // actually landed on.
            GameObject on = Play.Hop(under => !landed.Contains(under.name));
            landed.Add(on.name);
            Assert.Equal(turn.GetValueOrDefault(on.name, 1.8f), Play.Turn(), 2);
            // Only the Side To Side and Front To Back names contain "To"; these carry the corgi as
            // a child and move it within 0.2 seconds.
            if (on.name.Contains("To"))
            {
                Vector3 position = Play.Corgi.transform.position;
                Assert.Same(on.transform, Play.Corgi.transform.parent);
                Commands.Run("wait 0.2");
                Assert.NotEqual(position, Play.Corgi.transform.position);
            }
            // The camera platform tilts the camera. Landing on any other kind must bring the z
            // angle back to 0, to one decimal place.
            if (on.name.StartsWith("Camera"))
            {
                Commands.Run("wait 1");
                Assert.NotEqual(0f, Camera.main.transform.eulerAngles.z);
                Play.Hop(under => !under.name.StartsWith("Camera"));
                Commands.Run("wait 2");
                Assert.Equal(0f, Camera.main.transform.eulerAngles.z, 1);
            }
        }
        Assert.Equal(fromScore.Count, landed.Count);

        // Seeds 5 and 0 roll a quarter left, then a half turn twice, on platform after platform; each
        // roll, and the turn back on leaving, takes the short way round.
        CameraRotationPlatform roll = GameObject.FindGameObjectWithTag("Platform").GetComponent<Platform>().CameraRotationPlatform.GetComponent<CameraRotationPlatform>();
        Corgi corgi = Play.Corgi.GetComponent<Corgi>();
        // Adds up Mathf.DeltaAngle frame by frame over 150 frames, so passing through 0 counts as
        // the short step, for example 350 to 10 as +20 and not -340.
        Func<float> turned = () =>
        {
            float sum = 0f;
            for (int i = 0; i < 150; i++)
            {
                float z = Camera.main.transform.eulerAngles.z;
                Host.Frame();
                sum += Mathf.DeltaAngle(z, Camera.main.transform.eulerAngles.z);
            }
            return sum;
        };
        foreach (int seed in new[] { 5, 0, 0 })
        {
            // Each roll starts from JumpedOff, and the seed is set just before JumpedOn so that it
            // decides the roll.
            roll.JumpedOff(corgi);
            UnityEngine.Random.InitState(seed);
            roll.JumpedOn(corgi);
            Assert.Equal(seed == 5 ? 90f : 180f, MathF.Abs(turned()), 1);
        }
        roll.JumpedOff(corgi);
        // After the three rolls, leaving must turn the camera by +90.
        Assert.Equal(90f, turned(), 1);
    }

    [Fact]
    public void CoinIsCollectedByLandingOnIt()
    {
        Play.Start();
        GameObject landed = null;
        // Up to 200 hops that favor platforms whose first child holds a Coin; the loop stops as
        // soon as any coin is counted.
        for (int hop = 0; hop < 200 && PlayerPrefs.GetInt("Coins", 0) == 0; hop++)
            landed = Play.Hop(platform => platform.childCount > 0 && platform.GetChild(0).GetComponent<Coin>() != null);

        Assert.Equal(1, PlayerPrefs.GetInt("Coins", 0));
        // Exactly one coin is counted, and the platform landed on has lost its coin child.
        Assert.Equal(0, landed.transform.childCount);
    }

    [Fact]
    public void MissedTapEndsTheRunWithScreenshotFallAndGameOverPanel()
    {
        Play.Start("HasScoreDescInitializedEver", 1);
        Play.Hop();

        // Two fingers miss together: one death.
        Play.Until(() => Commands.PlatformUnderChaser() == null);
        Touch finger = new Touch { phase = TouchPhase.Began };
        string output = Play.Output(() => { Host.Frame(finger, finger); Host.Frame(); });
        Vector3 rig = Play.Find("Camera Rig").transform.position;
        Color flash = Play.Find("Shutter").GetComponent<Renderer>().material.color;
        // One frame after death, the shutter flash is partly faded, with alpha from 0.5 to 0.99,
        // and the screenshot is as wide as the screen.
        Assert.InRange(flash.a, 0.5f, 0.99f);
        Assert.Equal(Screen.width, Play.Find("Screenshot").GetComponent<Renderer>().material.mainTexture.width);
        Assert.Equal("Best: 1", Play.Find("Best Score").GetComponent<TextMesh>().text);
        Assert.Equal(1, PlayerPrefs.GetInt("HighScore", 0));
        // Splitting on the report line gives 2 pieces only when it appears exactly once, so both
        // fingers together must cause one death and one report.
        Assert.Equal(2, output.Split("[scores] High Scores: reported 1").Length);
        Commands.Run("wait 3");

        // After three seconds, the corgi has fallen below -20 while the rig stays where it stopped
        // at death. The camera is zoomed out to size 16 at angles 30, 45, 0, and the score is
        // unparented and enlarged past 7, with Restart at its place.
        Assert.True(Play.Corgi.transform.position.y < -20f);
        Assert.Equal(rig, Play.Find("Camera Rig").transform.position);
        Assert.Equal(16f, Camera.main.orthographicSize, 1);
        Play.Near(new Vector3(30f, 45f, 0f), Camera.main.transform.eulerAngles);
        Assert.Null(Score.Instance.transform.parent);
        Assert.True(Score.Instance.transform.localScale.x > 7f);
        Play.Near(new Vector3(-3.5f, -3f, 0f), Play.Find("Restart").transform.localPosition);
    }

    [Fact]
    public void BoneKnocksTheCorgiOffThroughTheDeathListeners()
    {
        Play.Start();
        GameObject bone = new GameObject("Bone");
        bone.transform.position = Play.Corgi.transform.position;
        // A trigger bone placed on the corgi must knock it off. The body then stops being
        // kinematic and spins, the panel shows Best: 0, and a later tap scores nothing.
        bone.AddComponent<BoxCollider>().isTrigger = true;
        bone.AddComponent<Bone>();
        Commands.Run("wait 0.5");

        Assert.Equal("Best: 0", Play.Find("Best Score").GetComponent<TextMesh>().text);
        Rigidbody body = Play.Corgi.GetComponent<Rigidbody>();
        Assert.False(body.isKinematic);
        Assert.NotEqual(Vector3.zero, body.angularVelocity);
        Commands.Run("tap");
        Assert.Equal(0, Score.Instance.ScoreValue);
    }

    [Fact]
    public void RestartLoadsAFreshGameAndKeepsTheSingletonsSingle()
    {
        Play.Start();
        GameObject leaderboards = Play.Find("Leaderboards And Achievements");
        GameObject resolution = Play.Find("Screen Resolution");
        Play.Hop();
        Play.Die();
        Commands.Run("click Restart");
        Commands.Run("wait 0.1");

        Assert.Equal(0, Score.Instance.ScoreValue);
        // The objects found before the restart must be, by reference, the only ones with these
        // components afterwards.
        Assert.Same(leaderboards, Assert.Single(Host.Objects.FindAll(go => go.GetComponent<LeaderboardsAndAchievements>() != null)));
        Assert.Same(resolution, Assert.Single(Host.Objects.FindAll(go => go.GetComponent<ScreenResolution>() != null)));
        Commands.Run("wait 2");
        Assert.Equal(8, GameObject.FindGameObjectsWithTag("Platform").Length);
    }

    [Fact]
    public void ShareSendsTheDeathScreenshotWithTheScore()
    {
        Play.Start();
        Play.Hop();
        Play.Die();

        string shared = Play.Output(() => Commands.Run("click Share"));
        Assert.Contains("Popped to 1!", shared);
        Assert.Contains("(1080x1920 image)", shared);
    }

    [Fact]
    public void LeaderboardButtonSignsInReportsAndOpensTheBoardThenOpensAtOnce()
    {
        Play.Start();
        Play.Hop();

        string first = Play.Output(() => Commands.Run("click Leaderboard"));
        // The first click reports and opens the board and stores HasScoreDescInitializedEver. A
        // later button then opens its page with no sign-in line.
        Assert.Contains("[scores] High Scores: reported 1", first);
        Assert.Contains("[scores page] High Scores: 1", first);
        Assert.Equal(1, PlayerPrefs.GetInt("HasScoreDescInitializedEver", 0));
        string again = Play.Output(() => Commands.Run("click Achievements"));
        Assert.Contains("[achievements page] First Pop Hop (not yet)", again);
        Assert.DoesNotContain("signed in", again);
    }

    [Fact]
    public void AudioButtonMutesSwapsItsMeshAndIsRestoredOnTheNextLoad()
    {
        Play.Start();
        Commands.Run("click Audio");

        AudioButton button = Play.Find("Audio").GetComponent<AudioButton>();
        Assert.Equal(0f, AudioListener.volume);
        // Muting swaps the mesh to InActiveMaterial. The state survives Restart, and unmuting
        // stores Volume as 1.
        Assert.Same(button.InActiveMaterial, button.GetComponent<MeshFilter>().mesh);
        Commands.Run("click Restart");
        button = Play.Find("Audio").GetComponent<AudioButton>();
        Assert.Same(button.InActiveMaterial, button.GetComponent<MeshFilter>().mesh);
        Commands.Run("click Audio");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(1f, PlayerPrefs.GetFloat("Volume", 0f));
    }

    /// <summary>
    /// The panel slides in past its place and back, turned upright from its offset, then out on
    /// BroadcastTransitionOut; a pressed button dips and returns; ButtonHover bobs once sent
    /// StartHovering.
    /// </summary>
    [Fact]
    public void ButtonsDipAndHoverAndThePanelSlidesInAndOut()
    {
        Play.Reset();
        Commands.Start();
        Transform restart = Play.Find("Restart").transform;
        Transition transition = restart.GetComponent<Transition>();
        // Set before any wait, so the panel's first entry starts turned by 90 and must end
        // upright.
        transition.rotationOffset = 90f;
        Commands.Run("wait 2");
        Play.Die();
        Assert.Equal(Transition.TransitionState.DelayIn, transition.CurrentState);
        float highest = float.MinValue;
        // The highest y seen before Idle must pass the resting -3 by more than 0.1, which shows
        // the overshoot before the panel settles exactly at -3.
        Play.Until(() => { highest = MathF.Max(highest, restart.localPosition.y); return transition.CurrentState == Transition.TransitionState.Idle; });
        Assert.True(highest > -3f + 0.1f);
        Assert.Equal(-3f, restart.localPosition.y);
        Assert.Equal(Vector3.zero, restart.localEulerAngles);

        Transform share = Play.Find("Share").transform;
        Commands.Run("click Share");
        Commands.Run("wait 0.1");
        // A pressed button shrinks below 0.9 within 0.1 seconds and is back to scale one 0.2
        // seconds later.
        Assert.True(share.localScale.x < 0.9f);
        Commands.Run("wait 0.2");
        Assert.Equal(Vector3.one, share.localScale);

        restart.SendMessage("StartHovering");
        float lowest = float.MaxValue;
        highest = float.MinValue;
        for (int i = 0; i < 100; i++)
        {
            Host.Frame();
            lowest = MathF.Min(lowest, restart.localPosition.y);
            highest = MathF.Max(highest, restart.localPosition.y);
        }
        // Over 100 frames, the hover bob must span 0.4, to two decimal places.
        Assert.Equal(0.4f, highest - lowest, 2);

        transition = share.GetComponent<Transition>();
        // Broadcasting on the panel's parent reaches Share too, which enters DelayOut and slides
        // below -17.
        restart.parent.SendMessage("BroadcastTransitionOut");
        Assert.Equal(Transition.TransitionState.DelayOut, transition.CurrentState);
        Play.Until(() => transition.CurrentState == Transition.TransitionState.Idle);
        Assert.True(share.localPosition.y < -17f);
    }

    [Fact]
    public void SkyFollowsTheClockGroundTakesTheSeasonAndWideScreensShrink()
    {
        Play.Reset();
        // The resolution is set to wide before start, so the scene sees 1920 by 1080 and is
        // expected to shrink it to 1280 by 720.
        Screen.SetResolution(1920, 1080, true);
        Commands.Start();
        Host.Frame();

        Renderer sky = Play.Find("Sky").GetComponent<Renderer>();
        int hour = DateTime.Now.Hour;
        // The expected red follows the wall clock: 1 for hours 5 to 20 and 0.7 otherwise. After 47
        // more seconds it must be 0.7 and 15 later 1, whatever the starting hour.
        Assert.Equal(hour > 4 && hour < 21 ? 1f : 0.7f, sky.material.color.r);
        Commands.Run("wait 47");
        Assert.Equal(0.7f, sky.material.color.r);
        Commands.Run("wait 15");
        Assert.Equal(1f, sky.material.color.r);
        Assert.Same(LoadSeason.Instance.GetSeason(), Play.Find("Ground").GetComponent<Renderer>().material);
        Assert.Equal(1280, Screen.width);
        Assert.Equal(720, Screen.height);
    }

    [Fact]
    public void CharactersButtonLoadsCharacterSelect()
    {
        Play.Start();
        Commands.Run("click Characters");

        // Characters loads scene 1, where the Selector exists.
        Assert.Equal(1, Host.LoadedScene);
        Assert.NotNull(Play.Find("Selector"));
    }
}
