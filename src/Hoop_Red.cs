/*
 * Counts a point each time any collider leaves this trigger, with no tag check. The leaving object
 * is destroyed four seconds later. The count is shown in BlueScore, and scene 0 loads at five
 * points.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Hoop_Red : MonoBehaviour {

    public bool Scored;
    public TextMesh BlueScore;
    public int currentScore;
    float Delay = 4f;

	// Use this for initialization
	void Start () {
		
	}
    private void OnTriggerExit(Collider other)
    {
        Destroy(other.gameObject, Delay);
        Scored = true;
        currentScore++;
        BlueScore.text = currentScore.ToString();
        if (currentScore >= 5)
        {
            SceneManager.LoadScene(0);
        }
    }
    // Update is called once per frame
    void Update () {
		
	}
}
