/*
 * Makes the button unclickable at load unless the PlayerPrefs value under upgradeName is positive;
 * unset keys read 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLock : MonoBehaviour
{
    [SerializeField] private string upgradeName;

    void Awake()
    {
        int answer = PlayerPrefs.GetInt(upgradeName,0);
        if (answer <= 0){
            gameObject.GetComponent<Button>().interactable = false;
        }
    }
}
