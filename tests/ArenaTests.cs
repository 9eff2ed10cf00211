/*
 * Drives single game components, built by hand in an empty scene, through Host.Frame and checks
 * what they visibly produce: the player-count menu labels, the subdividing wave floor, the landing
 * object that starts waves and pulses a collider, the scoring hoops with their round manager, and
 * the pick-up trigger. Small builders (Menu, Floor, Lander, Ball, Score) wire only the fields each
 * component uses. Each test then advances frames and asserts on text, mesh data, transforms, the
 * requested scene or the captured console log.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Tests of the menu, the shockwave floor, the hoops and the pick-up.
public class ArenaTests : SceneTest
{
    /// <summary>
    /// Wires the three UI fields MainMenu fills or reads, so the first Host.Frame can set both
    /// labels from the slider value given here.
    /// </summary>
    static MainMenu Menu(float sliderValue)
    {
        MainMenu menu = new GameObject("Menu").AddComponent<MainMenu>();
        menu.button1 = new GameObject("Play").AddComponent<UnityEngine.UI.Text>();
        menu.amountPlayers = new GameObject("Amount").AddComponent<UnityEngine.UI.Text>();
        menu.playerAmount = new GameObject("Slider").AddComponent<UnityEngine.UI.Slider>();
        menu.playerAmount.value = sliderValue;
        return menu;
    }

    [Fact]
    public void MenuLabelsFollowTheSlider()
    {
        // Each slider value maps to a label with one more player: 1 gives "2 Players", 2 gives "3
        // Players" and 3 gives "4 Players".
        MainMenu menu = Menu(1);
        Host.Frame();
        Assert.Equal("Play", menu.button1.text);
        Assert.Equal("2 Players", menu.amountPlayers.text);
        menu.playerAmount.value = 2;
        Host.Frame();
        Assert.Equal("3 Players", menu.amountPlayers.text);
        menu.playerAmount.value = 3;
        Host.Frame();
        Assert.Equal("4 Players", menu.amountPlayers.text);
        // The captured console output must also carry the count line for slider value 3.
        Assert.Contains("Players: 3", Log.ToString());
    }

    [Fact]
    public void SliderOutsideOneToThreeLeavesTheMenuLabel()
    {
        // Values 0 and 4 lie outside the handled 1 to 3 range, so the preset "Pick" text must
        // survive both frames.
        MainMenu menu = Menu(0);
        menu.amountPlayers.text = "Pick";
        Host.Frame();
        menu.playerAmount.value = 4;
        Host.Frame();
        Assert.Equal("Pick", menu.amountPlayers.text);
    }

    // A floor quad 10 by 10 units, split iterations times by its WaveScript.
    static WaveScript Floor(int iterations)
    {
        GameObject floor = Box("Floor", "Floor", new Vector3(0, 0, 0));
        floor.transform.localScale = new Vector3(10, 1, 10);
        Mesh quad = new Mesh();
        // Four corners and two triangles form the unsplit base that the WaveScript subdivides on
        // its first frame.
        quad.vertices = new[] { new Vector3(-5, 0, -5), new Vector3(5, 0, -5), new Vector3(-5, 0, 5), new Vector3(5, 0, 5) };
        quad.triangles = new[] { 0, 2, 1, 1, 2, 3 };
        floor.AddComponent<MeshFilter>().sharedMesh = quad;
        WaveScript wave = floor.AddComponent<WaveScript>();
        wave.iterationCount = iterations;
        return wave;
    }

    [Fact]
    public void AWaveSpreadsOverTheSplitFloorAndSettles()
    {
        WaveScript wave = Floor(4);
        Host.Frame();
        Mesh mesh = wave.GetComponent<MeshFilter>().mesh;
        Vector3[] rest = mesh.vertices;
        // Each split doubles the cells per side, so four splits give 16 by 16 cells. That makes 17
        // by 17 = 289 vertices, and 2 × 16 × 16 = 512 triangles, which is also the two starting
        // triangles times 4 four times.
        Assert.Equal(289, rest.Length);
        Assert.Equal(512 * 3, mesh.triangles.Length);
        for (int i = 0; i < rest.Length; i++)
        {
            Vector3 normal = rest[i];
            normal.Normalize();
            // Each vertex's uv is its normalised rest position divided by 5, checked to five
            // decimal places.
            Assert.Equal(normal.x / 5, mesh.uv[i].x, 5);
            Assert.Equal(normal.z / 5, mesh.uv[i].y, 5);
            // Neighbour lists must be symmetric: every vertex that i lists as a neighbour must
            // list i back.
            Assert.All(wave.VertArray[i].nb, neighbour => Assert.Contains(i, wave.VertArray[neighbour].nb));
        }
        int centre = System.Array.FindIndex(rest, vertex => vertex == new Vector3(0, 0, 0));
        // The middle vertex joins six others, as any inner vertex does on a grid whose squares are
        // each cut along one diagonal.
        Assert.Equal(6, wave.VertArray[centre].nb.Count);
        // The hit point lies nearer the centre vertex than any other, so it must select only that
        // one vertex.
        wave.CreateWave(new Vector3(0.1f, 0, 0.2f));
        Assert.Equal(centre, wave.AffectedVerts.Single());
        float highest = 0;
        Vector3[] previous = rest;
        int[] dips = new int[rest.Length];
        for (int frame = 0; frame < 100; frame++)
        {
            Host.Frame();
            Vector3[] heights = mesh.vertices;
            highest = System.Math.Max(highest, heights.Max(vertex => vertex.y));
            // The impact stays flat, and each vertex sinks below its rest height once, as it settles.
            Assert.True(heights[centre].y <= 0);
            for (int i = 0; i < rest.Length; i++)
            {
                dips[i] += heights[i].y < 0 && previous[i].y >= 0 ? 1 : 0;
            }
            previous = heights;
        }
        // Over the 100 frames the wave must lift some vertex above rest, and by the end every
        // vertex must be back at height 0.
        Assert.True(highest > 0);
        Assert.All(dips, count => Assert.True(count <= 1));
        Assert.All(mesh.vertices, vertex => Assert.Equal(0, vertex.y));
    }

    /// <summary>
    /// A trigger box with a Rigidbody starting 3 units up. Moving it down to 0.5 is what the tests
    /// use as a landing on the floor.
    /// </summary>
    static StartWaveAtLocation Lander(GameObject knockUp)
    {
        GameObject lander = Box("Lander", "Untagged", new Vector3(0, 3, 0), true);
        lander.AddComponent<Rigidbody>();
        StartWaveAtLocation landing = lander.AddComponent<StartWaveAtLocation>();
        landing.KnockUpCollider = knockUp;
        return landing;
    }

    [Fact]
    public void LandingStartsAWaveAndPulsesTheKnockUpCollider()
    {
        WaveScript floor = Floor(1);
        floor.CheckDelay = 100;
        GameObject knockUp = new GameObject("KnockUp");
        StartWaveAtLocation landing = Lander(knockUp);
        Host.Frame();
        // The first frame must find the floor object and store it in landing.Floor.
        Assert.Same(floor.gameObject, landing.Floor);
        landing.transform.position = new Vector3(0, 0.5f, 0);
        Host.Frame();
        Assert.Single(floor.AffectedVerts);
        // The landing frame itself sets the knock-up collider's x scale to 1.7.
        Assert.Equal(1.7f, knockUp.transform.localScale.x, 3);
        List<(int Frame, double Scale)> changes = new List<(int, double)>();
        // Records only the frames where the x scale changed, rounded to two places, so the
        // expected list pairs each change with its frame number.
        for (int frame = 1; frame <= 40; frame++)
        {
            float before = knockUp.transform.localScale.x;
            Host.Frame();
            if (knockUp.transform.localScale.x != before)
            {
                changes.Add((frame, System.Math.Round(knockUp.transform.localScale.x, 2)));
            }
        }
        // From 0.25 s on, 0.09 s apart in 0.02 s frames; the fourth growth reaches 2.3 and returns to 1.7.
        Assert.Equal(new[] { (13, 1.85), (18, 2.0), (23, 2.15), (28, 1.7) }, changes);
    }

    [Fact]
    public void ASecondLandingWithinHalfASecondStartsNoWave()
    {
        WaveScript floor = Floor(1);
        floor.CheckDelay = 100;
        StartWaveAtLocation landing = Lander(new GameObject("KnockUp"));
        // All three landings fall within half a second of the first one (0.1 s plus a frame
        // apart), so only the first may start a wave.
        for (int landings = 0; landings < 3; landings++)
        {
            landing.transform.position = new Vector3(0, 3, 0);
            Run(0.1f);
            landing.transform.position = new Vector3(0, 0.5f, 0);
            Host.Frame();
        }
        Assert.Single(floor.AffectedVerts);
        // After 0.5 s more, a fourth landing is far enough from the first to add a second affected
        // vertex.
        Run(0.5f);
        landing.transform.position = new Vector3(0, 3, 0);
        Run(0.1f);
        landing.transform.position = new Vector3(0, 0.5f, 0);
        Host.Frame();
        Assert.Equal(2, floor.AffectedVerts.Count);
    }

    /// <summary>
    /// A solid box tagged "Bouncable" with a Rigidbody, the kind of object the hoops score.
    /// </summary>
    static GameObject Ball(Vector3 position)
    {
        GameObject ball = Box("Ball", "Bouncable", position);
        ball.AddComponent<Rigidbody>();
        return ball;
    }

    /// <summary>
    /// One frame with the ball inside the hoop's trigger, then one frame after moving it 3 units
    /// below, so the hoop sees the ball leave.
    /// </summary>
    static void Score(GameObject ball)
    {
        Host.Frame();
        ball.transform.position = new Vector3(0, -3, 0);
        Host.Frame();
    }

    [Fact]
    public void ABallLeavingTheHoopScoresAndIsRemovedLater()
    {
        Hoop_Blue hoop = Box("Blue hoop", "Untagged", new Vector3(0, 0, 0), true).AddComponent<Hoop_Blue>();
        // Hoop_Blue writes its count into the field named RedScore, so the test gives it a
        // TextMesh there.
        hoop.RedScore = hoop.gameObject.AddComponent<TextMesh>();
        GameObject ball = Ball(new Vector3(0, 0, 0));
        Score(ball);
        Assert.Equal("1", hoop.RedScore.text);
        // The scored ball must still exist after 3.9 s and be gone by 4.1 s.
        Run(3.9f);
        Assert.False(ball == null);
        Run(0.2f);
        Assert.True(ball == null);
    }

    [Fact]
    public void AHoopsFifthScoreAsksForTheLobby()
    {
        Hoop_Red hoop = Box("Red hoop", "Untagged", new Vector3(0, 0, 0), true).AddComponent<Hoop_Red>();
        hoop.BlueScore = hoop.gameObject.AddComponent<TextMesh>();
        // No scene is requested before the fifth score; after the fifth, scene 0 is requested.
        for (int score = 0; score < 5; score++)
        {
            Assert.Null(SceneManager.RequestedScene);
            Score(Ball(new Vector3(0, 0, 0)));
        }
        Assert.Equal("5", hoop.BlueScore.text);
        Assert.Equal(0, SceneManager.RequestedScene);
    }

    [Fact]
    public void AHoopsRoundStartsAtZeroAndServesANewBallForTheScoredOne()
    {
        Hoop_Blue hoop = Box("Blue hoop", "Untagged", new Vector3(0, 0, 0), true).AddComponent<Hoop_Blue>();
        Manager_hoops round = new GameObject("Round").AddComponent<Manager_hoops>();
        // The hoop and the round manager share one TextMesh for the red score.
        round.RedScore = hoop.RedScore = new GameObject("Red score").AddComponent<TextMesh>();
        round.BlueScore = new GameObject("Blue score").AddComponent<TextMesh>();
        // A new GameObject sits at the origin, so served balls are expected to appear there.
        round.Respawn_Ball = new GameObject("Respawn");
        round.Prefab = Ball(new Vector3(9, 9, 9));
        // The prefab is deactivated and parked at (9, 9, 9), which keeps GameObject.Find from
        // returning it, so "Ball" finds only the served ball.
        round.Prefab.SetActive(false);
        Host.Frame();
        Assert.Equal("0", round.RedScore.text);
        Assert.Equal("0", round.BlueScore.text);
        GameObject ball = GameObject.Find("Ball");
        Assert.True(new Vector3(0, 0, 0) == ball.transform.position);
        Score(ball);
        // Right after scoring, the same ball is still in play; only after 4.1 s has a new ball
        // replaced it at the spawn point.
        Assert.Same(ball, GameObject.Find("Ball"));
        Run(4.1f);
        Assert.NotSame(ball, GameObject.Find("Ball"));
        Assert.True(new Vector3(0, 0, 0) == GameObject.Find("Ball").transform.position);
    }

    [Fact]
    public void SomethingEnteringAPickUpLogsWhereThePlayerIs()
    {
        // A pick-up trigger at the origin, a player 3 units away and a ball overlapping the
        // trigger at x 0.5. The ball entering must log the player's position with two decimals.
        Box("Pick-up", "PickUp", new Vector3(0, 0, 0), true).AddComponent<PickUp>();
        Box("Player", "Player", new Vector3(3, 0, 0));
        Ball(new Vector3(0.5f, 0, 0));
        Host.Frame();
        Assert.Contains("(3.00, 0.00, 0.00)", Log.ToString());
    }
}
