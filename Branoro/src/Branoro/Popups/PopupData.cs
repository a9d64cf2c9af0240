/*
 * Serializable payload for one popup, holding its type, its texts and the events run on OK and
 * Cancel. The defaults let a body-only constructor call give a usable popup.
 */
using System;

namespace Branoro.Popups
{
    [Serializable]
    public class PopupData
    {
        // constructors
        public PopupData()
        {
        }

        public PopupData(string bodyMessage)
        {
            this.bodyMessage = bodyMessage;
        }
        
        public PopupType type;
        public string bodyMessage;
        public string userInputData = "empty";
        /// <summary>
        /// Both events start empty, not null.
        /// </summary>
        public PopupDataEvent onOk = new PopupDataEvent();
        public PopupDataEvent onCancel = new PopupDataEvent();

        public string okButtonText = "OK";
        public string cancelButtonText = "Cancel";

        public override string ToString()
        {
            return $"PopupData. body: {bodyMessage}";
        }
    }
}
