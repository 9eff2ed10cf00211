/*
 * Runs a countdown bomb. While a last holder is recorded, a radial image fills over explodeTime
 * seconds. When the image is full, the bomb detaches, launches that holder upward with an impulse
 * and returns to where it started. If the bomb sits unparented for resetDelay seconds before then,
 * it is moved back above the holder. LastPlayer is assigned from outside by the Gamemanager.
 */
using UnityEngine;
using UnityEngine.UI;

public class BombScript : MonoBehaviour
{
    public Image circularSilder;
    public GameObject LastPlayer;
    /// <summary>
    /// Seconds spent unparented since the last move back above the holder.
    /// </summary>
    float currentDelay;
    public Vector3 originPosition;
    public float resetDelay = 2f;
    public float explodeTime = 15f;

    // Use this for initialization
    void Start()
    {
        originPosition = transform.position;
        circularSilder = circularSilder.GetComponent<Image>();

        circularSilder.fillAmount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (LastPlayer != null)
        {
            if (transform.parent == null)
            {
                if(LastPlayer != null)
                {
                    if (currentDelay < resetDelay)
                    {
                        currentDelay += Time.deltaTime;
                    }
                    else
                    {
                        currentDelay = 0;
                        // The bomb is placed 2.5 units above the holder.
                        transform.position = new Vector3(LastPlayer.transform.position.x, LastPlayer.transform.position.y + 2.5f, LastPlayer.transform.position.z);
                    }
                }
            }
            if (circularSilder.fillAmount >= 1)
            {
                circularSilder.fillAmount = 0;
                transform.parent = null;
                LastPlayer.GetComponent<Rigidbody>().AddForce(Vector3.up * 20, ForceMode.Impulse);
                LastPlayer = null;
                transform.position = originPosition;
            }
            else
            {
                // With explodeTime 15, fill rises about 1/15 per second, so it is full after
                // roughly 15 seconds with a holder.
                circularSilder.fillAmount += Time.deltaTime / explodeTime;
            }
        }
    }
}
