using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    /// <summary>
    /// Drives the character's body with the move that its controller hands it.
    /// </summary>
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float speed = 1;
        Rigidbody body;

        // Public, so Gamemanager can set the character up right after spawning it.
        public void Start()
        {
            body = GetComponent<Rigidbody>();
        }

        // The move sets the horizontal velocity; the vertical velocity is kept, so a launch upward goes on.
        public void Move(Vector3 move)
        {
            body.velocity = new Vector3(move.x * speed, body.velocity.y, move.z * speed);
        }
    }
}
