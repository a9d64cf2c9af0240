/*
 * Names the three kinds of popup: alert, dialog and prompt.
 */
namespace Branoro.Popups
{
    public enum PopupType
    {
        Alert,
        Dialog,
        Prompt
    }
}
