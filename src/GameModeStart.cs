/*
 * Acts as a trigger zone that loads LevelToLoad once every player stands inside it. Player-tagged
 * colliders entering or leaving change the count and the radial fill. setFill runs 0.1 s after
 * Start, after the Gamemanager has had a chance to set TotalPlayerAmount, so each player gets an
 * equal share of the fill.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameModeStart : MonoBehaviour
{
    public int LevelToLoad;
    public int TotalPlayerAmount;
    public int OverlapPlayerAmount;
    public Image circularSilder;
    public float fill;

    // Use this for initialization
    void Start()
    {
        circularSilder = circularSilder.GetComponent<Image>();
        circularSilder.fillAmount = 0;
        Invoke("setFill", 0.1f);
    }
    void Update()
    {
        // The nonzero check stops the level loading when no players were counted and both values
        // are 0.
        if (TotalPlayerAmount != 0 && OverlapPlayerAmount == TotalPlayerAmount)
        {
            SceneManager.LoadScene(LevelToLoad);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            OverlapPlayerAmount++;
            circularSilder.fillAmount += fill;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            OverlapPlayerAmount--;
            circularSilder.fillAmount -= fill;
        }
    }

    void setFill()
    {
        // With 4 players each one adds 0.25 to the fill.
        fill = 1f / TotalPlayerAmount;
    }
}
