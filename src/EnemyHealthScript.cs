/*
 * Subtracts damage and destroys the enemy at zero or below, e.g. 100 health falls on the tenth
 * 10-damage hit.
 */
using UnityEngine;

public class EnemyHealthScript : MonoBehaviour
{
    [SerializeField]
    private int health = 100; 

    public void takeDamage(int damage)
    {
        health -= damage;
        if (health <= 0)
        {
            Destroy(gameObject);
        }
    }
}
