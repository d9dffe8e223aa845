/*
 * Moves one moth each physics step. A moth within 1.3 units of the vertical axis through the
 * origin adds to the player's score and destroys itself. Otherwise it is pushed toward the player
 * when 1 to 7 units away, or in a random direction otherwise, with its speed capped at 4.
 */
using UnityEngine;

public class Moth : MonoBehaviour
{
    public Player player;
    public Rigidbody rigidBody;

    private void FixedUpdate()
    {
        Vector3 direction = new Vector3();
        float distanceMeToPlayer = Vector3.Distance(transform.position, player.transform.position);
        // Uses the moth's own height, so this measures only the horizontal distance to the axis.
        float distanceMeToCenter = Vector3.Distance(transform.position, new Vector3(0,transform.position.y,0));

        if (distanceMeToCenter < 1.3)
        {
            player.score++;
            Destroy(gameObject);
        }
        else
        {            
            // Closer than 1 unit, the moth wanders randomly instead of homing.
            if (distanceMeToPlayer < 7 && distanceMeToPlayer > 1)
            {
                direction.x = player.transform.position.x - transform.position.x;
                direction.z = player.transform.position.z - transform.position.z;
            }
            else
            {
                direction.x = Random.value - 0.5f;
                direction.z = Random.value - 0.5f;
            }

            // Skips the push for a zero vector, which cannot be normalized.
            if (direction.magnitude != 0)
            {
                rigidBody.AddForce(direction.normalized * Time.fixedDeltaTime * 200);
            }

            if (rigidBody.velocity.magnitude > 4)
            {
                rigidBody.velocity = rigidBody.velocity.normalized * 4;
            }
        }
    }
}
