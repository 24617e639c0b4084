/*
 * Counts the trigger colliders overlapping this object and keeps the lit object on while the count
 * is above zero; with two overlapping sources, one leaving keeps it on.
 */
using UnityEngine;

public class SpotterScript : MonoBehaviour
{
    private int timesSpottedCurrently=0;
    [SerializeField] private GameObject litColliderObject; // turned on when seen

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (timesSpottedCurrently == 0){
            litColliderObject.SetActive(true);
        }
        timesSpottedCurrently++;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        timesSpottedCurrently--;
        if (timesSpottedCurrently == 0){
            litColliderObject.SetActive(false);
        }
    }
}
