/*
 * Counts a point each time any collider leaves this trigger, with no tag check. The leaving object
 * is destroyed four seconds later. The count is shown in RedScore, and scene 0 loads at five
 * points.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Hoop_Blue : MonoBehaviour
{

    public bool Scored;
    public TextMesh RedScore;
    float Delay = 4f;
    int currentScore;

    // Use this for initialization
    void Start()
    {

    }

    private void OnTriggerExit(Collider other)
    {
        Destroy(other.gameObject, Delay);
        Scored = true;
        currentScore++;
        RedScore.text = currentScore.ToString();
        if (currentScore >= 5)
        {
            SceneManager.LoadScene(0);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
