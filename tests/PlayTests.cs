/*
 * Plays levels through touches, trigger events and waits, and checks throw power, ball counts,
 * bucket scoring, camera moves, win and lose flows, ads, time scale and the on-screen text. The
 * 4-second wait after each start lets the opening wave and the camera swing finish before a ball
 * is ready. Going by the counts used here, Level 1 has one bucket and three balls, and Level 2 has
 * two buckets and four balls.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// Expected throw speeds are the swipe power times this factor.
    /// </summary>
    static readonly float root2 = MathF.Sqrt(2);

    [Fact]
    public void LevelStartWavesThenSwingsTheCameraToTheFirstBucketAndBringsOutABall()
    {
        Start("Level 2", 1);
        Assert.Equal(2, Manager.currentLevel);
        Assert.True(Logged("analytics LevelStart Level 2"));
        Assert.True(Get<Animator>("Clown Main").GetBool("PlayWave"));
        Do("wait 4");
        var camera = GameObject.Find("Main Camera").transform;
        // Once the swing ends, the camera should look at a point 8 units above Bucket 0.
        var toBucket = GameObject.Find("Bucket 0").transform.position + new Vector3(0, 8, 0) - camera.position;
        Assert.True((camera.forward - toBucket.normalized).magnitude < 0.01f);
        Assert.Same(camera, CurrentBall.transform.parent);
        Assert.False(Get<Animator>("Clown Main").GetBool("PlayWave"));
    }

    [Fact]
    public void SwipeThrowsTheBallWithPowerFromTheSwipe()
    {
        Start();
        Do("wait 4");
        var ball = CurrentBall.GetComponent<Rigidbody>();
        Throw();
        // The 600-pixel swipe of Throw gives 600 / 1920 = 0.3125 power and uses up a ball, so 3
        // become 2.
        Assert.Equal(0.3125f * root2, ball.velocity.magnitude, 4);
        Assert.Null(ball.transform.parent);
        Assert.Equal(2, Manager.balls);
        Assert.True(Logged("Ball plays throw"));
    }

    [Fact]
    public void TapThrowsWithLeastPowerLongSwipeWithMaxPowerAndAHeldPressNothing()
    {
        Start();
        Do("wait 4");
        var tapped = CurrentBall.GetComponent<Rigidbody>();
        // A tap has no length, so it falls to the least power, 0.01.
        Do("touch 540 300", "release 540 300", "hit Floor", "wait 1");
        Assert.Equal(0.01f * root2, tapped.velocity.magnitude, 4);
        var swiped = CurrentBall.GetComponent<Rigidbody>();
        // A full 1920-pixel swipe would give 1.0 but is held to 0.5.
        Do("touch 540 0", "release 540 1920", "hit Floor", "wait 1");
        Assert.Equal(0.5f * root2, swiped.velocity.magnitude, 4);
        // A press held for 1.2 seconds throws nothing, so the last ball stays.
        Do("touch 540 300", "wait 1.2", "release 540 900");
        Assert.Equal(1, Manager.balls);
    }

    [Fact]
    public void BallInABucketMakesItAndTheCameraMovesOnToTheNext()
    {
        Start("Level 2", 1);
        Do("wait 4");
        var first = CurrentBall;
        Throw();
        // After 0.7 seconds the bucket shows its stars and the clown claps. After 1.5 seconds more
        // the bucket is destroyed, the camera's first target is Bucket 1, and the thrown ball is
        // destroyed while a new one waits.
        Do("enter Bucket 0/Bucket Sensor", "wait 0.7");
        Assert.True(GameObject.Find("Bucket 0").transform.Find("Stars").gameObject.activeSelf);
        Assert.True(Get<Animator>("Clown Main").GetBool("PlayClap"));
        Assert.True(Logged("Bucket 0 plays bucketmade") && Logged("Clown Main plays clap"));
        Assert.Equal(1, Manager.totalBucketsMade);
        Do("wait 1.5");
        Assert.Null(GameObject.Find("Bucket 0"));
        Assert.Equal(1, Manager.bucketsRemaining);
        Assert.Equal("Bucket 1", Get<PerfectCamera>("Main Camera").bucketPos[0].name);
        Assert.True(first == null && CurrentBall != null);
    }

    [Fact]
    public void BallOnTheFloorOrATossThatNeverEndsBringsANewBall()
    {
        Start();
        Do("wait 4");
        var first = CurrentBall;
        Miss(1);
        var second = CurrentBall;
        Assert.NotSame(first, second);
        Throw();
        // A throw that touches nothing is reset within 3.2 seconds; it brings a new ball and
        // leaves one of the three.
        Do("wait 3.2");
        Assert.True(Logged("Reset Camera Triggered"));
        Assert.NotSame(second, CurrentBall);
        Assert.Equal(1, Manager.balls);
    }

    [Fact]
    public void LastBucketWinsSavesTicketsOnceAndProgressThenOpensTheNextLevel()
    {
        Start();
        Do("wait 4");
        Throw();
        // Level 1 has one bucket, so this win saves 10 tickets and progress 1 within 3 seconds. It
        // opens Level 2 seven seconds later, with no interstitial before Level 3.
        Do("enter Bucket 0/Bucket Sensor", "wait 3");
        Assert.True(Logged("Game Controller plays win") && Logged("ConfettiBlast particles on"));
        Assert.True(Get<Animator>("Clown Main").GetBool("PlayHappy"));
        Assert.NotNull(GameObject.Find("Win"));
        Assert.False(Get<Animator>("Result Panel").GetBool("isHidden"));
        Assert.Equal(10, PlayerPrefs.GetInt("tickets"));
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
        Do("wait 7");
        Assert.True(Logged("Curtain_Left_Side: trigger Slide"));
        Assert.False(Logged("ad video"));
        Assert.Equal("Level 2", Scene);
        Assert.Equal(10, Manager.tickets);
    }

    [Fact]
    public void AfterAWinAnInterstitialFromLevel3OnButNotAfterARewardedAdAndTheMenuAfterLevel10()
    {
        Start("Level 3", 2);
        Do("wait 4");
        // From Level 3 on, a win plays an interstitial, but not after a rewarded ad in the same
        // level.
        WinLevel();
        Assert.True(Logged("ad video"));
        Assert.Equal("Level 4", Scene);

        Start("Level 3", 2);
        Do("wait 4");
        Miss(4);
        Do("click Watch Ad");
        WinLevel();
        Assert.False(Logged("ad video"));
        Assert.Equal("Level 4", Scene);

        // Winning Level 10 returns to the menu with progress 10.
        Start("Level 10", 9);
        Do("wait 4");
        WinLevel();
        Assert.Equal("Menu", Scene);
        Assert.Equal(10, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void LastBallGoneWithBucketsStandingLosesAndOffersAnAdOnlyWhenOneIsReady()
    {
        Start();
        Do("wait 4");
        Miss(3);
        Assert.NotNull(GameObject.Find("Lose"));
        Assert.False(Get<Animator>("Result Panel").GetBool("isHidden"));
        Assert.True(Get<Animator>("Clown Main").GetBool("PlaySad"));
        Assert.True(Logged("Game Controller plays lose"));
        Assert.NotNull(GameObject.Find("Watch Ad"));

        Start();
        // With no ad ready, the lose screen has no Watch Ad button.
        Advertisement.ready = false;
        Do("wait 4");
        Miss(3);
        Assert.NotNull(GameObject.Find("Lose"));
        Assert.Null(GameObject.Find("Watch Ad"));
    }

    [Fact]
    public void WatchAdGivesExtraBallsOnlyWhenNoneAreLeftAndPlayGoesOn()
    {
        Start();
        Do("wait 4");
        Miss(3);
        Do("click Watch Ad");
        Assert.True(Logged("ad rewardedVideo"));
        Assert.Equal(3, Manager.balls);
        Assert.True(Get<Animator>("Result Panel").GetBool("isHidden"));
        Throw();
        Assert.Equal(2, Manager.balls);
        // A second Watch Ad while balls remain adds none.
        Do("click Watch Ad");
        Assert.Equal(2, Manager.balls);
    }

    [Fact]
    public void SpaceStopsAndRestartsTime()
    {
        Start();
        // With time stopped, no ball appears even after 5 seconds; resuming brings one within 4.
        Do("key space", "wait 5");
        Assert.Equal(0, Time.timeScale);
        Assert.Null(CurrentBall);
        Do("key space", "wait 4");
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(CurrentBall);
    }

    [Fact]
    public void HudShowsBallsBucketsAndTickets()
    {
        PlayerPrefs.SetInt("tickets", 5);
        Start("Level 2", 1);
        // Do returns the on-screen text of its steps; the 5 tickets come from the pref set before
        // Start.
        Assert.Contains("Balls Left: x4 | Buckets Remaining: x2 | Buckets Made: 0 | Tickets: 5", Do("wait 4"));
        Throw();
        string status = Do("enter Bucket 0/Bucket Sensor", "wait 2");
        Assert.Contains("Balls Left: x3 | Buckets Remaining: x1 | Buckets Made: 1", status);
        Assert.Contains("Buckets Result: 1/2 | Tickets Earned: 10", status);
    }

    [Fact]
    public void HandShowsOncePlayStartsAndGoesAtTheFirstThrow()
    {
        Start();
        var hand = Get<Animator>("Hand");
        // The hand animator stays off until play starts, and its object is destroyed at the first
        // throw.
        Assert.False(hand.enabled);
        Do("wait 4");
        Assert.True(hand.enabled);
        Throw();
        Assert.Null(GameObject.Find("Hand"));
    }

    [Fact]
    public void TimeRunsSlowWhileTheBallIsInTheSlowDownZone()
    {
        Start();
        Do("wait 4");
        Throw();
        Do("enter Slow Down Sensor");
        // The slow-down sensor sets the time scale to 0.75 while the ball is inside and back to 1
        // after it leaves.
        Assert.Equal(0.75f, Time.timeScale);
        Do("leave Slow Down Sensor");
        Assert.Equal(1, Time.timeScale);
    }
}
