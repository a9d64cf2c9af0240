/*
 * Base for popup views: SetData stores the data and lets a subclass draw it through UpdateView. OK
 * runs the data's onOk with that same data, then destroys the popup's game object.
 */
using UnityEngine;

namespace Branoro.Popups
{
    public abstract class PopupView : MonoBehaviour
    {
        PopupData popupData;
        
        public void SetData(PopupData popupData)
        {
            this.popupData = popupData;
            UpdateView(popupData);
        }

        protected virtual void UpdateView(PopupData popupData)
        {
        }

        public virtual void OK()
        {
            if (popupData.onOk != null)
            {
                popupData.onOk.Invoke(popupData);
            }
            DestroySelf();
        }

        public virtual void DestroySelf()
        {
            Destroy(gameObject);
        }
    }
}
