/*
 * Moves a shot along its local right axis at 10 units per second; any collision destroys it, and
 * objects tagged Building first lose 25 health.
 */
using UnityEngine;

public class ShotScript : MonoBehaviour
{
    [SerializeField] private Rigidbody2D shotRigidbody;

    private void Start()
    {
        shotRigidbody.velocity = transform.right * shotSpeed;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Building"){
            collision.gameObject.GetComponent<BuildingHealthScript>().takeDamage(shotDamage);
        }
        Destroy(gameObject);
    }

    private float shotSpeed = 10;
    private int shotDamage = 25;
}
