/*
 * Routes popup data to a scene handler by popup type. Handlers add themselves through
 * RegisterPopupHandler when enabled and leave through UnregisterPopupHandler, and this asset keeps
 * the current Alert handler in memory. Only Alert has a slot, so registering or displaying the
 * other types changes nothing. The DisplayPopup overloads for assets and plain strings build or
 * unwrap a PopupData and pass it to the PopupData overload, which logs a warning when no Alert
 * handler is set.
 */
using UnityEngine;

namespace Branoro.Popups
{
    [CreateAssetMenu(menuName = "Popups/Popups Manager")]
    public class PopupsManager : ScriptableObject
    {
        // dependencies
        private PopupHandler alertHandler;


        [SerializeField] private PopupDataAsset testPopupData;

        private bool displayDebugPopups = true;
        
        public void RegisterPopupHandler(PopupHandler popupHandler)
        {
            switch (popupHandler.type)
            {
                case PopupType.Alert:
                    // A later Alert handler replaces an earlier one, so the last to register
                    // receives alerts.
                    alertHandler = popupHandler;
                    break;
                case PopupType.Dialog:
                    break;
                case PopupType.Prompt:
                    break;
            }
        }

        /// <summary>
        /// Clears the Alert slot only when the registered Alert handler is the one leaving.
        /// </summary>
        public void UnregisterPopupHandler(PopupHandler popupHandler)
        {
            switch (popupHandler.type)
            {
                case PopupType.Alert:
                    if (alertHandler == popupHandler)
                        alertHandler = null;
                    break;
                case PopupType.Dialog:
                    break;
                case PopupType.Prompt:
                    break;
            }
        }

        [ContextMenu("TestAlert()")]
        void TestAlert()
        {
            // Unity's object test, false when no asset is assigned.
            if (testPopupData)
            {
                DisplayPopup(testPopupData);
            }
        }

        public void DisplayPopup(PopupData popupData)
        {
            switch (popupData.type)
            {
                case PopupType.Alert:
                    // False when no handler is registered or when the registered one was
                    // destroyed.
                    if (alertHandler)
                    {
                        alertHandler.Display(popupData);
                    }
                    else
                    {
                        Debug.LogWarning("No handler for alert popup");
                    }
                    break;
                case PopupType.Dialog:
                    break;
                case PopupType.Prompt:
                    break;
            }
        }

        public void DisplayPopup(PopupDataAsset popupDataAsset)
        {
            DisplayPopup(popupDataAsset.popupData);
        }

        public void DisplayPopup(string popupStringMessage)
        {
            // The new data keeps its field defaults, so its type is the PopupType zero value and
            // its OK label is "OK".
            DisplayPopup(new PopupData(popupStringMessage));
        }

        public void DisplayDebugPopup(PopupData popupData)
        {
            if (!displayDebugPopups)
            {
                return;
            }
            DisplayPopup(popupData);
        }

        public void DebugPopupData(PopupData popupData)
        {
            Debug.Log(popupData);
        }
    }
}
