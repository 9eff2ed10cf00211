using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    /// <summary>
    /// Moves the character by its own gamepad and carries what it picks up.
    /// </summary>
    public class ThirdPersonUserControl : MonoBehaviour
    {
        // The index ties this character to one gamepad's input.
        public int playerIndex;
        // What the player carries; Gamemanager's bomb handler reads and clears it.
        public GameObject Holding;
        ThirdPersonCharacter character;

        void Start()
        {
            character = GetComponent<ThirdPersonCharacter>();
        }

        void FixedUpdate()
        {
            character.Move(new Vector3(Input.GetAxis("Horizontal" + playerIndex), 0, Input.GetAxis("Vertical" + playerIndex)));
        }

        void Update()
        {
            if (Holding != null && Input.GetButtonDown("Fire" + playerIndex))
            {
                Holding.transform.parent = null;
                Holding = null;
            }
        }

        // Touching a pickup with empty hands picks it up, and it moves with the player.
        void OnTriggerEnter(Collider other)
        {
            if (Holding == null && other.CompareTag("PickUp"))
            {
                Holding = other.gameObject;
                Holding.transform.parent = transform;
            }
        }
    }
}
