/*
 * Holds one PopupData as an asset made from the Popups menu.
 */
using UnityEngine;

namespace Branoro.Popups
{
    [CreateAssetMenu(menuName = "Popups/Popup Data")]
    public class PopupDataAsset : ScriptableObject
    {
        public PopupData popupData;
    }
}
