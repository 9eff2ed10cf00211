/*
 * Sets both score labels to 0 at start and keeps a ball in play. Whenever the ball reference is
 * null or the ball has been destroyed, a new Prefab instance is spawned at Respawn_Ball's position
 * and rotation.
 */
using UnityEngine;
using UnityEngine.UI;

public class Manager_hoops : MonoBehaviour
{

    public GameObject RedHoop;
    public GameObject BlueHoop;

    public TextMesh RedScore;
    public TextMesh BlueScore;

    public GameObject Respawn_Ball;
    GameObject ball;
    public GameObject Prefab;

    // Use this for initialization
    void Start()
    {
        RedScore.text = "0";
        BlueScore.text = "0";
    }

    // Update is called once per frame
    void Update()
    {
        // Unity's == treats a destroyed object as null, so destroying the ball triggers a respawn
        // on the next frame.
        if (ball == null)
        {
            Transform SpawnPoint = Respawn_Ball.transform;
            ball = Instantiate(Prefab, SpawnPoint.position, SpawnPoint.rotation);
        }
    }
}
