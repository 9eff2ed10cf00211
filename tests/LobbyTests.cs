/*
 * Builds the lobby with Program.BuildLobby for a given number of gamepads and checks its parts
 * across frames. It covers one coloured player per pad, movement by each pad's own axis names such
 * as "Vertical0", carrying and dropping tagged objects, and respawn after a fall. It also covers
 * restart on R, the zone that loads a level once every counted player stands in it, the timed bomb
 * and the following camera. Player motion comes only from Input axes the test sets, and one second
 * at full stick moves a player one unit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

// Tests in the lobby that the example builds, as the engine would load it.
public class LobbyTests : SceneTest
{
    [Fact]
    public void EachGamepadGetsAColouredPlayerAtItsSpawnPoint()
    {
        Gamemanager manager = Program.BuildLobby(2);
        Host.Frame();
        GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
        for (int i = 0; i < 2; i++)
        {
            // Player i is named "Mr_P" plus its index, stands at the i-th SpawnPoint found, takes
            // colors[i] and reads pad i.
            GameObject player = manager.Players[i];
            Assert.Equal("Mr_P" + i, player.name);
            Assert.True(spawnPoints[i].transform.position == player.transform.position);
            Assert.Equal(manager.colors[i], player.GetComponent<Renderer>().material.color);
            Assert.Equal(i, player.GetComponent<ThirdPersonUserControl>().playerIndex);
        }
        // The prefab's own material keeps its default colour, so colours are applied only to the
        // spawned players.
        Assert.Equal(new Color(), manager.PlayerPrefab.GetComponent<Renderer>().material.color);
        // The camera and the game-mode zone receive the same player list and count as the manager.
        Assert.Equal(manager.Players, GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraScript>().Players);
        Assert.Equal(2, manager.GamemModeStart[0].GetComponent<GameModeStart>().TotalPlayerAmount);
    }

    [Fact]
    public void EachPlayerMovesByItsOwnStickAndCarriesWhatItTouches()
    {
        Gamemanager manager = Program.BuildLobby(2);
        // A trigger tagged PickUp at x -1, z 1.5, in the path of player 0.
        GameObject ball = Box("Ball", "PickUp", new Vector3(-1, 0, 1.5f), true);
        Input.SetAxis("Vertical0", 1);
        Run(1);
        ThirdPersonUserControl control = manager.Players[0].GetComponent<ThirdPersonUserControl>();
        // After 1 s player 0 has moved one unit along z, while player 1, with no input on
        // "Vertical1", stays at its spawn (1, 0, 0).
        Assert.Equal(1, manager.Players[0].transform.position.z, 3);
        Assert.True(new Vector3(1, 0, 0) == manager.Players[1].transform.position);
        Assert.Same(ball, control.Holding);
        // The held ball is carried ahead of the player, to about z 2.
        Assert.Equal(2, ball.transform.position.z, 1);
        Input.PressButton("Fire0");
        Host.Frame();
        // Fire0 releases the ball; its position after that frame must stay unchanged over the next
        // second.
        float dropped = ball.transform.position.z;
        Run(1);
        Assert.Null(control.Holding);
        Assert.Equal(dropped, ball.transform.position.z);
    }

    [Fact]
    public void RKeyRestartsAndAFallenPlayerReturnsToItsSpawnPoint()
    {
        Gamemanager manager = Program.BuildLobby(2);
        Host.Frame();
        // A height of -2 counts as fallen, and the next frame puts the player back at its spawn
        // point.
        manager.Players[1].transform.position = new Vector3(5, -2, 5);
        Host.Frame();
        Assert.True(new Vector3(1, 0, 0) == manager.Players[1].transform.position);
        Assert.Null(SceneManager.RequestedScene);
        Input.PressKey(KeyCode.R);
        Host.Frame();
        Assert.Equal(0, SceneManager.RequestedScene);
    }

    [Fact]
    public void EveryoneInTheZoneLoadsItsLevelAndLeavingTakesBackTheCount()
    {
        GameModeStart zone = Program.BuildLobby(2).GamemModeStart[0].GetComponent<GameModeStart>();
        Input.SetAxis("Vertical0", 1);
        Run(2);
        // Two seconds bring only player 0 into the zone, so 1 of 2 players gives a fill of 0.5.
        Assert.Equal(1, zone.OverlapPlayerAmount);
        Assert.Equal(0.5f, zone.circularSilder.fillAmount, 3);
        Input.SetAxis("Vertical0", -1);
        Run(2);
        // Walking back out lowers both the count and the fill to 0, and no level loads.
        Assert.Equal(0, zone.OverlapPlayerAmount);
        Assert.Equal(0, zone.circularSilder.fillAmount);
        Assert.Null(SceneManager.RequestedScene);
        Input.SetAxis("Vertical0", 1);
        Input.SetAxis("Vertical1", 1);
        Run(2);
        // With both players inside, the zone requests scene 1.
        Assert.Equal(1, SceneManager.RequestedScene);
    }

    [Fact]
    public void NoPlayerCountedNeverLoads()
    {
        // With zero players, 0 of 0 must not count as everyone present.
        Program.BuildLobby(0);
        Run(1);
        Assert.Null(SceneManager.RequestedScene);
    }

    static BombScript AddBomb(Gamemanager manager, Vector3 position)
    {
        // A trigger tagged PickUp so players can grab it, with its ring Image and the manager's
        // bomb reference set.
        BombScript bomb = Box("Bomb", "PickUp", position, true).AddComponent<BombScript>();
        bomb.circularSilder = new GameObject("Ring").AddComponent<Image>();
        manager.bomb = bomb.gameObject;
        return bomb;
    }

    [Fact]
    public void AHeldBombLaunchesItsHolderWhenTheRingFills()
    {
        Gamemanager manager = Program.BuildLobby(1);
        BombScript bomb = AddBomb(manager, new Vector3(0, 0, 1.5f));
        bomb.explodeTime = 1;
        Run(0.5f);
        // While nobody holds the bomb, its ring stays empty.
        Assert.Equal(0, bomb.circularSilder.fillAmount);
        Input.SetAxis("Vertical0", 1);
        Run(0.6f);
        Input.SetAxis("Vertical0", 0);
        Run(0.5f);
        Assert.Same(manager.Players[0], bomb.LastPlayer);
        // A fill of 0.62 means 0.62 s of the 1 s explodeTime have passed: the 0.5 s standing still
        // plus the last 0.12 s of the walk after player 0 reached the bomb.
        Assert.Equal(0.62f, bomb.circularSilder.fillAmount, 3);
        // Another 0.6 s takes the total past 1 s. The bomb goes off, the holder lets go and is
        // launched upward at speed 20, and the bomb returns to its start with holder, parent and
        // ring reset.
        Run(0.6f);
        Assert.Null(manager.Players[0].GetComponent<ThirdPersonUserControl>().Holding);
        Assert.Equal(20, manager.Players[0].GetComponent<Rigidbody>().velocity.y);
        Assert.Null(bomb.LastPlayer);
        Assert.Null(bomb.transform.parent);
        Assert.True(new Vector3(0, 0, 1.5f) == bomb.transform.position);
        Assert.Equal(0, bomb.circularSilder.fillAmount);
    }

    [Fact]
    public void ADroppedBombComesBackAboveItsLastHolder()
    {
        Gamemanager manager = Program.BuildLobby(1);
        BombScript bomb = AddBomb(manager, new Vector3(0, 0, 0));
        // After 0.1 s the bomb is held. Fire0 drops it, the holder moves to (3, 0, 0), and 2.1 s
        // later the bomb is back 2.5 units above that holder.
        Run(0.1f);
        Input.PressButton("Fire0");
        Host.Frame();
        manager.Players[0].transform.position = new Vector3(3, 0, 0);
        Run(2.1f);
        Assert.True(new Vector3(3, 2.5f, 0) == bomb.transform.position);
    }

    [Fact]
    public void CameraFollowsThePlayersAndHidesOnlySceneryInTheWay()
    {
        Gamemanager manager = Program.BuildLobby(2);
        Host.Frame();
        // With the players at (-1, 0, 0) and (1, 0, 4), their midpoint is (0, 0, 2).
        manager.Players[1].transform.position = new Vector3(1, 0, 4);
        Transform camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        Vector3 eye = camera.position;
        Vector3 target = manager.Players[0].transform.position + Vector3.up;
        // An untagged wall halfway between the camera and player 0's head, and a ledge tagged
        // Floor three quarters of the way along the same line.
        GameObject wall = Box("Wall", "Untagged", Vector3.Lerp(eye, target, 0.5f));
        Renderer wallRenderer = wall.AddComponent<Renderer>();
        Renderer floorRenderer = Box("Ledge", "Floor", Vector3.Lerp(eye, target, 0.75f)).AddComponent<Renderer>();
        Host.Frame();
        Vector3 middle = new Vector3(0, 0, 2);
        // One frame moves the camera from eye toward the point 20 up and 10 back from the
        // midpoint, by Time.deltaTime of the distance, and turns it to face the midpoint from eye.
        Assert.True(Vector3.Lerp(eye, middle + new Vector3(0, 20, -10), Time.deltaTime) == camera.position);
        Vector3 facing = middle - eye;
        facing.Normalize();
        Assert.True(facing == camera.forward);
        // Only the untagged wall in the line of sight is hidden; the Floor ledge stays drawn.
        Assert.False(wallRenderer.enabled);
        Assert.True(floorRenderer.enabled);
        // Moving the wall out of the line of sight shows it again on the next frame.
        wall.transform.position = new Vector3(50, 0, 50);
        Host.Frame();
        Assert.True(wallRenderer.enabled);
    }
}
