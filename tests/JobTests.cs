/*
 * Tests that run the example as a script of text commands, such as wait, button, pad, axis, key
 * and click, and then check the scene. Run sends each command to Program.Command in order. Find,
 * All and Wave read the results back out of Engine.objects. Every test depends on the fresh start
 * the constructor gives it and on the tests running one at a time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test starts the example as its Main does, then types its commands.
public class JobTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so Start runs before each one and resets the
    /// static state the earlier test left behind.
    /// </summary>
    public JobTests()
    {
        Program.Start();
    }

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command);
        }
    }

    /// <summary>
    /// Takes the first object with that name. It also finds inactive objects, which the activeSelf
    /// checks depend on.
    /// </summary>
    static GameObject Find(string name)
    {
        return Engine.objects.Find(obj => obj.name == name);
    }

    /// <summary>
    /// Gives one entry for each object that yields a T, in scene order. Single() then fails a test
    /// whenever there is not exactly one.
    /// </summary>
    static T[] All<T>()
    {
        return Engine.objects.Select(obj => obj.GetComponent<T>()).Where(component => component != null).ToArray();
    }

    /// <summary>
    /// The largest distance of any water vertex from the flat plane, so 0 means still water. It
    /// needs exactly one MeshFilter in the scene.
    /// </summary>
    static float Wave()
    {
        return All<MeshFilter>().Single().mesh.vertices.Max(vertex => System.Math.Abs(vertex.z));
    }

    [Fact]
    public void MusicPlaysTheIntroThenLoopsTheLoopClip()
    {
        AudioSource music = Find("Music").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal("Intro", music.clip.name);
        // 3.1 s must be enough for the Intro clip to hand over to Loop, and ten more seconds must
        // not stop the music.
        Run("wait 3.1");
        Assert.Equal("Loop", music.clip.name);
        Run("wait 10");
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void CreditsFadeInAndBackFadesToTheIntro()
    {
        Image intro = Find("IntroPanel").GetComponent<Image>();
        Image credits = Find("CreditsPanel").GetComponent<Image>();
        Run("button CreditsButton", "wait 0.3");
        // At 0.3 s the intro is only part faded while the credits are still clear, so the two
        // fades run one after the other, not together.
        Assert.InRange(intro.color.a, 0.1f, 0.9f);
        Assert.Equal(0, credits.color.a);
        Run("wait 1");
        Assert.False(intro.gameObject.activeSelf);
        Assert.Equal(1, credits.color.a);
        Assert.Equal(1, Find("CreditsPanelText").GetComponent<Text>().color.a);
        Run("button BackButton", "wait 1.2");
        Assert.False(credits.gameObject.activeSelf);
        Assert.Equal(1, intro.color.a);
    }

    [Fact]
    public void PlayShowsThePlayerNumberPanel()
    {
        Run("button PlayButton");
        Assert.True(Find("PlayerNumberPanel").activeSelf);
        Assert.False(Find("IntroPanel").activeSelf);
    }

    [Theory]
    [InlineData("Player2")]
    [InlineData("Player4")]
    public void PlayerCountLoadsThePond(string button)
    {
        // Both player counts must reach the pond, which the test detects by the Water object
        // existing.
        Run("button PlayButton", "button " + button);
        Assert.NotNull(Find("Water"));
    }

    [Fact]
    public void ExitQuitsAndEndsTheExample()
    {
        // Main reads these two lines from standard input. The panel stays hidden, which shows that
        // after the quit the PlayButton line is never acted on.
        System.Console.SetIn(new StringReader("button ExitButton\nbutton PlayButton\n"));
        Program.Main();
        Assert.True(Application.hasQuit);
        Assert.False(Find("PlayerNumberPanel").activeSelf);
    }

    [Fact]
    public void OnlyPlayersWithAPadJoin()
    {
        // Only pad 1 is connected, so with four players chosen only Frog1 joins. The frog numbers
        // match the pad indices.
        Run("pad 1", "button Player4");
        Assert.True(Find("Frog1").activeSelf);
        Assert.False(Find("Frog0").activeSelf);
    }

    [Fact]
    public void StickAndArrowsAimUpToTheEdgeOfTheView()
    {
        Run("pad 0", "button Player2", "pad 0 stick -1 0", "wait 0.5");
        GameObject reticle = Find("Frog0").GetComponent<PlayerScript>().ReticleReal;
        Assert.True(reticle.transform.position.x < -2);
        // With the stick centred, the keyboard axes push the reticle up and right for 10 s. It
        // must stop at the top-right corner of the view, at viewport (1, 1) to within 0.01.
        Run("pad 0 stick 0 0", "axis Horizontal 1", "axis Vertical 1", "wait 10");
        Vector3 view = Camera.main.WorldToViewportPoint(reticle.transform.position);
        Assert.InRange(view.x, 0.99f, 1.01f);
        Assert.InRange(view.y, 0.99f, 1.01f);
    }

    [Fact]
    public void ThrowsThreePebblesWithACooldown()
    {
        // The second Space comes too soon after the first, so only one pebble appears and the
        // count drops from three to two.
        Run("pad 0", "button Player2", "axis Horizontal 1", "wait 0.3", "axis Horizontal 0", "key Space", "key Space");
        PlayerScript player = Find("Frog0").GetComponent<PlayerScript>();
        PebbleScript pebble = All<PebbleScript>().Single();
        Assert.Equal(player.ReticleReal.transform.position, pebble.transform.position);
        Assert.Equal(pebble.transform.position.x, pebble.watereffect.point.x, 3);
        Assert.Equal(2, player.Pebbles);
        // Space, then the A button, then Space again with waits between them use up all the
        // pebbles. The last Space finds none left, so the count stays at 0.
        Run("wait 1", "pad 0 A", "wait 1", "key Space", "wait 1.2", "key Space");
        Assert.Equal(0, player.Pebbles);
        Assert.Empty(All<PebbleScript>());
    }

    [Fact]
    public void PebbleShrinksThenLeavesARippleAndASplash()
    {
        Run("pad 0", "button Player2", "key Space", "wait 0.5");
        PebbleScript pebble = All<PebbleScript>().Single();
        Assert.InRange(pebble.transform.localScale.x, 0.2f, 0.3f);
        Run("wait 0.6");
        // A destroyed object tests false, so this checks that the pebble is gone after 1.1 s.
        Assert.False(pebble.gameObject);
        Assert.Equal(pebble.transform.position, All<RippleScript>().Single().transform.position);
        Assert.True(Wave() > 0);
    }

    [Fact]
    public void RipplePushesPlatformsAwayAndFades()
    {
        // A pebble dropped between a platform and a heavier start platform, a unit from each.
        Run("button Player2", "click 130 120", "wait 1.1");
        RippleScript ripple = All<RippleScript>().Single();
        GameObject bridge = Find("Platform4");
        GameObject used = Find("Start0");
        Run("wait 0.5");
        Assert.True(ripple.transform.localScale.x > 1.4f);
        Assert.InRange(ripple.GetComponent<SpriteRenderer>().material.color.a, 0.5f, 0.9f);
        // The ripple pushes the platform up from y = -2 and the start platform down from y = -4.
        Assert.True(bridge.transform.position.y > -1.9f);
        Assert.True(used.transform.position.y < -4);
        // Compares how far each one moved from its start. The lighter platform must have moved
        // further under the same push.
        Assert.True(bridge.transform.position.y - -2 > -4 - used.transform.position.y);
        Run("wait 1.6");
        Assert.False(ripple.gameObject);
    }

    [Fact]
    public void SplashSpreadsOverTheWaterAndDiesAway()
    {
        Run("button Player2");
        rippleSharp water = All<rippleSharp>().Single();
        // A point at x = 20 is off the water mesh, so the water must stay flat.
        water.Bloop(new RaycastHit { point = new Vector3(20, 0, 0) });
        Run("wait 0.1");
        Assert.Equal(0, Wave());
        water.Bloop(new RaycastHit { point = new Vector3(0, 0, -0.5f) });
        Run("wait 0.1");
        // More than five vertices moving shows that the splash has spread past the point it hit,
        // and the 10 s wait then lets it die down below 0.01.
        Assert.True(Find("Water").GetComponent<MeshFilter>().mesh.vertices.Count(vertex => vertex.z != 0) > 5);
        Run("wait 10");
        Assert.True(Wave() < 0.01f);
    }

    [Fact]
    public void ClickDropsAPebbleAtThatPoint()
    {
        Run("button Player2", "click 600 450");
        Vector3 position = All<PebbleScript>().Single().transform.position;
        // The screen point 600, 450 must map through the camera to world x 3.33 and y 2.5, checked
        // to two decimals.
        Assert.Equal(3.33f, position.x, 2);
        Assert.Equal(2.5f, position.y, 2);
    }

    [Fact]
    public void FrogJumpsLandsAndRidesThePlatform()
    {
        Run("pad 0", "button Player2", "key J", "wait 0.3");
        FrogScript frog = Find("Frog0").GetComponent<FrogScript>();
        GameObject platform = Find("Platform4");
        // At 0.3 s the frog is part way through its jump, between the two platforms' heights.
        Assert.InRange(frog.transform.position.y, -3.9f, -2.1f);
        Run("wait 1");
        Assert.Same(platform, frog.CurrentBase);
        // Landing retags the new platform as Used with mass 20 and gives the start platform back
        // its Bridge tag and mass 1.
        Assert.Equal("Used", platform.tag);
        Assert.Equal(20, platform.GetComponent<Rigidbody2D>().mass);
        Assert.Equal("Bridge", Find("Start0").tag);
        Assert.Equal(1, Find("Start0").GetComponent<Rigidbody2D>().mass);
        platform.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 0);
        Run("wait 0.5");
        // After the pushed platform moves, the frog must sit exactly at its position, which shows
        // that it rides along.
        Assert.Equal(platform.transform.position, frog.transform.position);
    }

    [Fact]
    public void FrogLandingOnTheRaftWins()
    {
        Run("pad 0", "button Player2");
        // Down and to the right of the frog, so it turns away from up to face the raft.
        Find("Raft").transform.position = new Vector3(-3, -5.5f, 0);
        Run("wait 0.1", "key J", "wait 1");
        Assert.True(Find("Frog0").GetComponent<FrogScript>().Win);
    }

    [Fact]
    public void FrogPicksThePlatformNearestTheRaft()
    {
        // Three platforms in reach, 9, 11 and 10 units from the raft, touched in that order.
        Run("pad 0", "button Player2");
        Vector3 raft = Find("Raft").transform.position;
        // A unit vector from the raft toward the frog, so raft + away * d puts a platform d units
        // from the raft on the frog's side.
        Vector3 away = (Find("Frog0").transform.position - raft).normalized;
        GameObject[] bridges = Engine.objects.Where(obj => obj.CompareTag("Bridge")).ToArray();
        foreach (GameObject bridge in bridges)
        {
            // Moves every bridge out of reach first, so that only the three placed below can be
            // picked.
            bridge.transform.position = new Vector3(20, 20, 0);
        }
        bridges[0].transform.position = raft + away * 9;
        bridges[1].transform.position = raft + away * 11;
        bridges[2].transform.position = raft + away * 10;
        Run("wait 1", "key J", "wait 1");
        // The frog must pick the platform 9 units from the raft, not the first or the last one it
        // touches.
        Assert.Same(bridges[0], Find("Frog0").GetComponent<FrogScript>().CurrentBase);
    }

    [Fact]
    public void LeavesStartWithARandomAngleAndPush()
    {
        Run("button Player2");
        GameObject[] leaves = Engine.objects.Where(obj => obj.CompareTag("MovableObject")).ToArray();
        Assert.Equal(3, leaves.Length);
        foreach (GameObject leaf in leaves)
        {
            Rigidbody2D body = leaf.GetComponent<Rigidbody2D>();
            Assert.InRange(body.velocity.x, -1, 1);
            Assert.InRange(body.velocity.y, -1, 1);
            Assert.InRange(body.angularVelocity, -1, 1);
        }
        // Three different angles and three different speeds show that each leaf drew its own
        // random values.
        Assert.Equal(3, leaves.Select(leaf => leaf.transform.rotation.eulerAngles.z).Distinct().Count());
        Assert.Equal(3, leaves.Select(leaf => leaf.GetComponent<Rigidbody2D>().velocity.x).Distinct().Count());
    }
}
