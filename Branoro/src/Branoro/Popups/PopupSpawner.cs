/*
 * Clones a popup view template under this object, gives the clone the data and then switches it
 * on, so its texts are set first.
 */
using UnityEngine;

namespace Branoro.Popups
{
    public class PopupSpawner : MonoBehaviour
    {
        [SerializeField] private PopupView popupViewTemplate;
        public void SpawnPopup(PopupData popupData)
        {
            PopupView popup = Instantiate(popupViewTemplate, this.transform);
            popup.SetData(popupData);
            popup.gameObject.SetActive(true);
        }
    }
}
