// The start: does the engine's part for the lobby (scene 0) and runs it with the gamepads given to it.
// The game's own classes do the rest: spawning, moving, counting and loading.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public static class Program
{
    /// <summary>
    /// Returns 1 without running when no stick is given, otherwise 0 however the run ends.
    /// </summary>
    public static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("Usage: dotnet run --project example -- X,Z [X,Z ...]");
            Console.WriteLine("One X,Z a connected gamepad: the stick it holds during the run (0,1 pushes forward).");
            return 1;
        }
        Gamemanager manager = BuildLobby(args.Length);
        for (int i = 0; i < args.Length; i++)
        {
            // An argument such as "0.5,1" becomes {0.5, 1}. The invariant culture keeps the comma
            // from being read as a decimal separator. A value that is not a number throws, and so
            // does an argument with one value once stick[1] is read. Values past the second are
            // ignored.
            float[] stick = args[i].Split(',').Select(value => float.Parse(value, CultureInfo.InvariantCulture)).ToArray();
            // Axis names end in the argument's zero-based position, so the second argument sets
            // "Horizontal1" and "Vertical1", the names ThirdPersonUserControl reads for
            // playerIndex 1. Input clears only keys and buttons at each frame's end, so these axes
            // hold for the whole run.
            Input.SetAxis("Horizontal" + i, stick[0]);
            Input.SetAxis("Vertical" + i, stick[1]);
        }
        Image ring = manager.GamemModeStart[0].GetComponent<Image>();
        // At most 10 seconds of game time; asking for another scene ends the lobby.
        for (int frame = 1; frame <= 500 && SceneManager.RequestedScene == null; frame++)
        {
            Host.Frame();
            // With 0.02 s frames this reports once each game second (frame 50 prints 1.00 s). It
            // reports once more on the frame a scene is asked for, so the state that ended the run
            // is shown.
            if (frame % 50 == 0 || SceneManager.RequestedScene != null)
            {
                string players = string.Join("  ", manager.Players.Select(player => player.name + " " + player.transform.position));
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:F2} s  {1}  zone fill {2:F2}", frame * Time.deltaTime, players, ring.fillAmount));
            }
        }
        Console.WriteLine(SceneManager.RequestedScene == null ? "No scene asked for" : "Scene asked for: " + SceneManager.RequestedScene);
        return 0;
    }

    // The lobby as the engine would load it, with one gamepad name and spawn point a gamepad.
    public static Gamemanager BuildLobby(int gamepads)
    {
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 10, -10);
        camera.AddComponent<CameraScript>();

        GameObject floor = new GameObject("Floor") { tag = "Floor" };
        floor.transform.position = new Vector3(0, -1, 0);
        floor.transform.localScale = new Vector3(20, 1, 20);
        floor.AddComponent<Collider>();

        string[] names = new string[gamepads];
        for (int i = 0; i < gamepads; i++)
        {
            GameObject spawnPoint = new GameObject("SpawnPoint" + i) { tag = "SpawnPoint" };
            // Spawn points sit 2 apart, centred on x = 0: three gamepads give x = -2, 0 and 2.
            spawnPoint.transform.position = new Vector3(2 * i - (gamepads - 1), 0, 0);
            names[i] = "Gamepad " + (i + 1);
        }
        Input.SetJoystickNames(names);

        // The prefab is inactive, so the frame loop neither starts nor moves it; the copies that
        // Instantiate makes come out active.
        GameObject prefab = new GameObject("Player") { tag = "Player" };
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<Collider>();
        prefab.AddComponent<Renderer>().material = new Material();
        prefab.AddComponent<ThirdPersonCharacter>();
        prefab.AddComponent<ThirdPersonUserControl>();
        prefab.SetActive(false);

        GameObject zone = new GameObject("Start zone");
        zone.transform.position = new Vector3(0, 0, 6);
        // The zone is 2n + 2 wide and 8 deep around z = 6. For three gamepads it spans x from -4
        // to 4, covering every spawn point, and z from 2 to 10. Players spawned at z = 0 therefore
        // start outside it and must push forward to enter.
        zone.transform.localScale = new Vector3(2 * gamepads + 2, 2, 8);
        zone.AddComponent<Collider>().isTrigger = true;
        GameModeStart start = zone.AddComponent<GameModeStart>();
        start.LevelToLoad = 1;
        start.circularSilder = zone.AddComponent<Image>();

        Gamemanager manager = new GameObject("Gamemanager").AddComponent<Gamemanager>();
        manager.PlayerPrefab = prefab;
        manager.colors = new[] { new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 1, 0), new Color(1, 1, 0) };
        manager.GamemModeStart.Add(zone);
        return manager;
    }
}
