using UnityEngine;

namespace Branoro.Popups
{
    public class PopupHandler : MonoBehaviour
    {
        // data
        public PopupType type;

        
        // ref
        [SerializeField] private PopupDataEvent onDisplay;

        [SerializeField] private PopupsManager manager;

        // logic

        public void Display(PopupData popupData)
        {
            if (onDisplay != null)
            {
                onDisplay.Invoke(popupData);
            }
        }


        /// <summary>
        /// Registers by its type on enable; the manager keeps only the last Alert handler enabled.
        /// </summary>
        private void OnEnable()
        {
            manager.RegisterPopupHandler(this);
        }

        /// <summary>
        /// Disabling the registered Alert handler clears the manager's slot; an earlier one leaves
        /// it as it is.
        /// </summary>
        private void OnDisable()
        {
            manager.UnregisterPopupHandler(this);
        }
    }
}
