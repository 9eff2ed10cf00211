using UnityEngine;

public class PickUp : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
  
    }



    void OnTriggerEnter(Collider other) {


        // Looks up an object named "Player" regardless of what entered the trigger.
        GameObject Player = GameObject.Find("Player");

        

        Vector3 OtherPosition = Player.transform.position;

        Debug.Log(OtherPosition);
    }
}
