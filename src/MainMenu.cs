/*
 * Sets the play button's caption and, every frame, labels the player-count slider with a number
 * one higher than its value.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Text button1;
    public Slider playerAmount;
    public Text amountPlayers;
    // Use this for initialization
    void Start()
    {
        button1.text = "Play";
    }
    // Update is called once per frame
    void Update()
    {
        Debug.Log("Players: " + playerAmount.value);
        // Only the values 1 to 3 change the label; any other value leaves the previous text in
        // place.
        if (playerAmount.value == 1)
        {
            amountPlayers.text = "2 Players";
        }
        if (playerAmount.value == 2)
        {
            amountPlayers.text = "3 Players";
        }
        if(playerAmount.value == 3)
        {
            amountPlayers.text = "4 Players";
        }
    }

}
