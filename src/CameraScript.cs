/*
 * Keeps the camera aimed at the average position of the players in Players and eases it toward a
 * point above and behind that average. Each frame it first re-enables the renderers it hid on the
 * previous frame. It then casts rays toward every player and hides any blocking object that has a
 * Renderer and none of the excluded tags. The Gamemanager fills Players at start.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public List<GameObject> Players;

    /// <summary>
    /// Objects whose renderers this script turned off last frame; Start creates the list before
    /// Update uses it.
    /// </summary>
    List<GameObject> ViewObstruction;

    public float Yoffset = 20;
    public float Zoffset = -10;
    // Use this for initialization
    void Start()
    {
        ViewObstruction = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 MiddlePoint = new Vector3(0, 0, 0);
        for (int i = 0; i < ViewObstruction.Count; i++)
        {
            ViewObstruction[i].GetComponent<Renderer>().enabled = true;
        }
        ViewObstruction.Clear();
        for (int i = 0; i < Players.Count; i++)
        {
            MiddlePoint += Players[i].transform.position;

            RaycastHit[] hits;
            // Rays aim one unit above each player's position and stop one unit short of the
            // distance to the player.
            hits = Physics.RaycastAll(transform.position, new Vector3(Players[i].transform.position.x, Players[i].transform.position.y + 1, Players[i].transform.position.z) - transform.position, Vector3.Distance(Players[i].transform.position, transform.position) - 1);

            for (int hitIndex = 0; hitIndex < hits.Length; hitIndex++)
            {
                RaycastHit hit = hits[hitIndex];

                if (hit.transform.gameObject.tag != "Player" && hit.transform.gameObject.tag != "Floor" && hit.transform.gameObject.tag != "PickUp" && hit.transform.gameObject.tag != "Bouncable" && hit.transform.gameObject.GetComponent<Renderer>() != null)
                {
                    hit.transform.gameObject.GetComponent<Renderer>().enabled = false;
                    ViewObstruction.Add(hit.transform.gameObject);

                }
            }
        }
        // With no players there is no middle to follow, so the camera stays where it is.
        if (Players.Count == 0)
        {
            return;
        }
        // Example: players at x 0 and x 4 give a middle x of 2 before the offsets are added.
        MiddlePoint /= Players.Count;

        transform.LookAt(MiddlePoint);

        MiddlePoint.y += Yoffset;
        MiddlePoint.z += Zoffset;

        // Lerp with Time.deltaTime moves only a small share of the remaining gap each frame, so
        // the camera follows smoothly rather than jumping.
        transform.position = Vector3.Lerp(transform.position, MiddlePoint, Time.deltaTime);

    }
}
