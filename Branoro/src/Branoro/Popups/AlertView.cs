/*
 * Fills an alert's body text and OK button label from the popup data; PopupView.SetData calls
 * UpdateView when data arrives.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Branoro.Popups
{
    public class AlertView : PopupView
    {
        // refs
        [SerializeField] private Text body;
        [SerializeField] private Text okButton;
        

        // logic
        protected override void UpdateView(PopupData popupData)
        {
            body.text = popupData.bodyMessage;
            okButton.text = popupData.okButtonText;
        }
    }
}
