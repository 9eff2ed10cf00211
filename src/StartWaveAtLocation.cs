/*
 * Starts floor shockwaves where this object lands. FixedUpdate remembers the Floor-tagged object
 * found within 100 units straight below. Touching a Floor trigger starts a wave on that floor's
 * WaveScript at this position and pulses KnockUpCollider's scale. Initiate blocks another wave
 * until ResetBool runs half a second later.
 */
using UnityEngine;

public class StartWaveAtLocation : MonoBehaviour
{
    public GameObject Floor;
    public bool Initiate;
    public GameObject KnockUpCollider;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void FixedUpdate()
    {
        RaycastHit _hit;
        if (Physics.Raycast(transform.position, -Vector3.up, out _hit, 100) && _hit.transform.tag == "Floor")
        {
            Floor = _hit.transform.gameObject;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Floor"))
        {
            if(Initiate == false)
            {
                Initiate = true;
                StartWave();
            }
        }
    }
    void ResetBool()
    {
        Initiate = false;
    }
    void StartWave()
    {
        // Floor must already have been found by a FixedUpdate raycast and must carry a WaveScript.
        Floor.GetComponent<WaveScript>().CreateWave(this.transform.position);
        KnockUpCollider.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
        Invoke("ResetBool", .5f);
        Invoke("UpdateKnockUp", 0.25f);
    }
    void UpdateKnockUp()
    {
        // Each call adds 0.15 and schedules another call 0.09 s later while x stays under 2.3.
        // Starting from 1.7, the collider grows in about four steps and then snaps back to 1.7.
        KnockUpCollider.transform.localScale += new Vector3(0.15f, 0.15f, 0.15f);
        if (KnockUpCollider.transform.localScale.x < 2.3)
        {
            Invoke("UpdateKnockUp", .09f);

        }
        else
        {
            KnockUpCollider.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
        }
    }
}
