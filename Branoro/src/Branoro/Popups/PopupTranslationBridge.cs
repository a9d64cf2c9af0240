/*
 * Asset that turns a localized popup asset into fresh PopupData through its PopupData property and
 * hands it to the popups manager for display.
 */
using UnityEngine;

namespace Branoro.Popups
{
    [CreateAssetMenu(menuName = "Popups/Popup Localization Bridge")]
    public class PopupTranslationBridge : ScriptableObject
    {
        public PopupsManager popupsManager;

        public void DisplayPopup(PopupDataLocalizedAsset popupDataLocalizedAsset)
        {
            popupsManager.DisplayPopup(popupDataLocalizedAsset.PopupData);
        }
    }
}
