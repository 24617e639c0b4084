/*
 * Shows one page by hiding all of them and activating the chosen index; an index past the end
 * changes nothing.
 */
using UnityEngine;

public class PagesScript : MonoBehaviour
{
    [SerializeField]GameObject[] pages;



    public void setPage(int pageID) {
        if(pageID < pages.Length) {
            foreach(GameObject page in pages) page.SetActive(false);
            pages[pageID].SetActive(true);
        }
    }
}
