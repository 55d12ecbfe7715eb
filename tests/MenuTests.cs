/*
 * Drives the menu and level interface through clicks and sent messages, and checks scene changes,
 * saved prefs, button transparency, music, the clown's animator flags and the rope's hinge chain.
 * Each test starts from the loader with a chosen save. State such as the sound pref carries over
 * between a test's two Start calls, because both share the test's prefs file.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void RestartReopensTheLevelMenuOpensTheMenuAndContinueTheSavedLevel()
    {
        Start("Level 2", 1);
        Do("wait 4");
        Miss(4);
        // With the four balls of Level 2 spent, the reload lands between 0.9 and 1.1 seconds after
        // Restart: balls reads 0 before it and 4 after it.
        Do("click Restart", "wait 0.9");
        Assert.Equal(0, Manager.balls);
        Do("wait 0.2");
        Assert.Equal(4, Manager.balls);
        Do("wait 4");
        Miss(4);
        // The menu opens within 0.7 seconds, and Continue goes back to the saved scene.
        Do("click Menu", "wait 0.7");
        Assert.Equal("Menu", Scene);
        Do("click Continue");
        Assert.Equal("Level 2", Scene);
    }

    [Fact]
    public void LevelSelectOpensALevelOnlyWhenTheOneBeforeIsWonAndGreysLockedOnes()
    {
        // Progress 2 unlocks Level 03 only; locked buttons and their labels drop to 0.2 alpha and
        // ignore clicks.
        Start("Menu", 2);
        Assert.Equal(1, Get<Image>("Level 03").color.a);
        Assert.Equal(0.2f, Get<Image>("Level 04").color.a);
        Assert.Equal(0.2f, GameObject.Find("Level 04").GetComponentInChildren<Text>().color.a);
        Do("click Level 04");
        Assert.Equal("Menu", Scene);
        Do("click Level 03");
        Assert.Equal("Level 3", Scene);

        // Even with progress 10, a request for level 11 leaves the menu open.
        Start("Menu", 10);
        Do("send Game Manager LevelSelectInMenu 11");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void SoundButtonTurnsSoundAndMusicOffAndOnAndTheMusicPlaysAcrossScenes()
    {
        Start();
        Do("click Sound");
        // Log entries from here on are checked for sound effects: with the sound pref at 1, no
        // line contains " plays ", even through a bucket and its popup.
        int off = Engine.log.Count;
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.Equal(0.5f, Get<Image>("Sound").color.a);
        Assert.Equal(0.5f, GameObject.Find("Sound").GetComponentInChildren<Text>().color.a);
        Assert.False(Get<AudioSource>("Music Controller").isPlaying);
        Do("wait 4");
        Throw();
        Do("enter Bucket 0/Bucket Sensor", "wait 2");
        Assert.True(Manager.popupOpen);
        Assert.DoesNotContain(Engine.log.Skip(off), line => line.Contains(" plays "));

        // The second Start reads the same prefs file, so the button begins dimmed; clicking it
        // again sets the pref to 0 and starts the music.
        Start();
        var music = Get<AudioSource>("Music Controller");
        Assert.Equal(0.5f, Get<Image>("Sound").color.a);
        Do("click Sound");
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.Equal(1, Get<Image>("Sound").color.a);
        Assert.True(music.isPlaying);
        Do("send Game Manager RestartLevel", "wait 1");
        // Level 1 is logged as loaded twice, and the same music source keeps playing across the
        // reload.
        Assert.Equal(2, Engine.log.Count(line => line == "scene Level 1"));
        Assert.Same(music, Get<AudioSource>("Music Controller"));
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void ResultsPanelShowsAndHidesAndTheLinksOpenTheirAddresses()
    {
        Start();
        var panel = Get<Animator>("Result Panel");
        Do("send Canvas ShowPanelResults");
        Assert.False(panel.GetBool("isHidden"));
        Do("send Canvas HidePanelResults");
        Assert.True(panel.GetBool("isHidden"));

        Start("Menu");
        Do("click Rate", "click Website");
        // The Rate link is matched on its store prefix only, so any app id passes.
        Assert.Contains(Engine.log, line => line.StartsWith("open URL http://play.google.com/store/apps/details?id="));
        Assert.True(Logged("open URL https://example.com/"));
    }

    [Fact]
    public void ClownWavesClapsForABucketAndLaughsAndFallsWhenCalled()
    {
        Start("Level 2", 1);
        var clown = Get<Animator>("Clown Main");
        Assert.True(clown.GetBool("PlayWave"));
        Do("wait 4");
        Throw();
        Do("enter Bucket 0/Bucket Sensor", "wait 0.7");
        Assert.True(clown.GetBool("PlayClap"));
        Do("wait 1.3");
        Assert.False(clown.GetBool("PlayClap") || Manager.playClapAnimation);
        // PlayAnimation takes the animator flag name as its argument; MakeClownFall sets PlayFall1
        // and clears PlayLaugh.
        Do("send Clown Main PlayAnimation PlayLaugh");
        Assert.True(clown.GetBool("PlayLaugh") && Logged("Clown Main plays laugh"));
        Do("send Clown Main MakeClownFall");
        Assert.True(clown.GetBool("PlayFall1") && !clown.GetBool("PlayLaugh"));
    }

    [Fact]
    public void RopeLinksHangInAChainAndTheExplosionPushesOnlyLinksInItsRadius()
    {
        Start();
        var rope = GameObject.Find("Rope").transform;
        var body = rope.GetComponent<Rigidbody>();
        Assert.True(body.isKinematic);
        for (int i = 0; i < rope.childCount; i++)
        {
            var hinge = rope.GetChild(i).GetComponent<HingeJoint>();
            // Link 0 hangs from the kinematic rope body, and each later link hangs from the one
            // above it.
            Assert.Same(i == 0 ? body : rope.GetChild(i - 1).GetComponent<Rigidbody>(), hinge.connectedBody);
            Assert.True(hinge.useSpring);
        }
        var explosion = GameObject.Find("Explosion").transform.position;
        var velocities = Enumerable.Range(0, 3).Select(i => rope.GetChild(i).GetComponent<Rigidbody>().velocity).ToList();
        // Link 0 stays still while links 1 and 2 move, link 2 faster than link 1, and link 1 moves
        // along the line away from the explosion to within 1e-4.
        Assert.Equal(0, velocities[0].magnitude);
        Assert.True(velocities[2].magnitude > velocities[1].magnitude && velocities[1].magnitude > 0);
        var away = (rope.GetChild(1).position - explosion).normalized;
        Assert.True((velocities[1].normalized - away).magnitude < 1e-4f);
    }
}
