/*
 * Serializable UnityEvent carrying a PopupData, so popup callbacks can be wired in the Inspector.
 */
using System;
using UnityEngine.Events;

namespace Branoro.Popups
{
    [Serializable]
    public class PopupDataEvent : UnityEvent<PopupData>
    {
    }
}
