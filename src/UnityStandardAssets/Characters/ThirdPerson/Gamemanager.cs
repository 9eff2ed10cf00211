/*
 * Spawns one player per joystick name reported by Input at the scene's SpawnPoint-tagged objects.
 * It colours each player, gives it an input index and registers it with the camera and the start
 * zones. Each frame it reloads scene 0 on R and returns players below y -1 to their spawn point.
 * While a bomb exists, it makes the bomb's holder whichever player is holding something, and
 * clears that hold once the bomb's fill is full.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class Gamemanager : MonoBehaviour
    {
        public int PlayerAmount;
        public GameObject PlayerPrefab;
        public GameObject CameraObject;
        private GameObject[] SpawnPoints;
        public GameObject[] Player;
        public List<GameObject> Players;
        public List<GameObject> GamemModeStart;
        public GameObject bomb;
        Component[] renderers;
        public Color[] colors;

        // Use this for initialization
        void Start()
        {
            if (CameraObject == null)
            {
                CameraObject = GameObject.FindGameObjectWithTag("MainCamera");
            }
            // Replaced before spawning, so the camera tracks exactly the players created below.
            CameraObject.GetComponent<CameraScript>().Players = new List<GameObject>();

            SpawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
            // SpawnPoints and colors need at least PlayerAmount elements, or the indexing in the
            // spawn loop fails.
            PlayerAmount = Input.GetJoystickNames().Length;
            if (GamemModeStart.Count != 0)
            {
                for (int i = 0; i < GamemModeStart.Count; i++)
                {
                    GamemModeStart[i].GetComponent<GameModeStart>().TotalPlayerAmount = PlayerAmount;
                }
            }
            Players = new List<GameObject>();
            for (int i = 0; i < PlayerAmount; i++)
            {
                Transform SpawnPoint = SpawnPoints[i].transform;
                GameObject Player = Instantiate(PlayerPrefab, SpawnPoint.position, SpawnPoint.rotation);

                Player.transform.name = "Mr_P" + i;

                renderers = Player.GetComponentsInChildren(typeof(Renderer));
                for (int j = 0; j < renderers.Length; j++)
                {
                    ((Renderer)renderers[j]).material.color = colors[i];
                }

                // playerIndex ties each character to one controller in spawn order. The
                // character's Start is then called directly rather than left for Unity to call.
                Player.GetComponent<ThirdPersonUserControl>().playerIndex = i;
                Player.GetComponent<ThirdPersonCharacter>().Start();

                Players.Add(Player);
                CameraObject.GetComponent<CameraScript>().Players.Add(Player);
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.R))
            {
                SceneManager.LoadScene(0);
            }
            // Loops by PlayerAmount, which matches Players.Count as built in Start.
            for (int i = 0; i < PlayerAmount; i++)
            {
                //Fall off handler
                if (Players[i].transform.position.y < -1f)
                {
                    Players[i].transform.position = SpawnPoints[i].transform.position;
                }

                //bomb handler (Explodes after a certain amount of time)
                if (bomb != null && Players[i].GetComponent<ThirdPersonUserControl>().Holding != null)
                {
                    if (bomb.GetComponent<BombScript>().circularSilder.fillAmount >= 1)
                    {
                        Players[i].GetComponent<ThirdPersonUserControl>().Holding = null;
                    }
                    else
                    {
                        // If several players hold something, the last one in the loop is written
                        // last and ends up as LastPlayer for this frame.
                        bomb.GetComponent<BombScript>().LastPlayer = Players[i];
                    }
                }
            }
        }
    }
}
