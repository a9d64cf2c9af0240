/*
 * Asset holding a popup's type, translatable texts and OK event. Each read of PopupData builds a
 * new PopupData from the current text values.
 */
using Localization;
using UnityEngine;
using Branoro.Popups;

[CreateAssetMenu(menuName = "Popups/Localized Popup Data")]
public class PopupDataLocalizedAsset : ScriptableObject
{
    public PopupType type;
    public TranslatableString popupBody;
    public TranslatableStringAsset okButton;
    public TranslatableStringAsset cancelButton;

    [Header("Events")]
    public PopupDataEvent onOkClick;
    
    /// <summary>
    /// onOk is this asset's own event object, while onCancel and userInputData keep their defaults.
    /// </summary>
    public PopupData PopupData =>
        new PopupData
        {
            type = this.type,
            bodyMessage = this.popupBody.Value,
            okButtonText = this.okButton.StringValue,
            cancelButtonText = this.cancelButton.StringValue,
            onOk = this.onOkClick
        };
}
