/*
 * Moves a bullet along its local right axis at 40 units per second, deals 10 damage to an
 * Enemy-tagged object it hits, and destroys itself on any collision.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    [SerializeField]
    private Rigidbody2D bulletRigidbody;

    private float bulletSpeed = 40f;

    private int bulletDamage = 10;

    [HideInInspector]
    public Vector3 startingPoint;

    void Start()
    {
        bulletRigidbody.velocity = transform.right * bulletSpeed;

        startingPoint = transform.position;

        // The lifetime is 50 / 40 = 1.25 s, which caps travel at about 50 units.
        Destroy(gameObject, 50 / bulletSpeed);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            collision.gameObject.GetComponent<EnemyHealthScript>().takeDamage(bulletDamage);
        }

        Destroy(gameObject);
    }
}
