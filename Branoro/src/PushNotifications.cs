/*
 * Registers the device for remote notifications through NPBinding and keeps the resulting token
 * both in deviceToken and in PlayerPrefs under "push_device_token". Start reuses a stored token
 * instead of registering again, and sets os to "android" or "ios". Notifications that arrive while
 * the app runs, or that launched it, show their alert body through popupsManager.
 */
using UnityEngine;
using UnityEngine.UI;
using SceneAgnostic;
using Branoro.Popups;
using VoxelBusters.NativePlugins;

public class PushNotifications : MonoBehaviour
{
    public StringVariable deviceToken;
    public StringVariable os;
    public PopupsManager popupsManager;
    public BooleanVariable pushEnabled;

    public void EnablePush()
    {
        // pushEnabled picks the branch. One branch registers badge, alert and sound types and
        // requests a token, which arrives in DidFinishRegisterForRemoteNotificationEvent; the
        // other unregisters and forgets the stored token.
        if (pushEnabled)
        {
            NPBinding.NotificationService.RegisterNotificationTypes(NotificationType.Badge | NotificationType.Alert | NotificationType.Sound);

            NPBinding.NotificationService.RegisterForRemoteNotifications();
        }
        else
        {
            NPBinding.NotificationService.UnregisterForRemoteNotifications();
            // With the key gone, the next Start calls EnablePush again.
            PlayerPrefs.DeleteKey("push_device_token");
        }
    }
    void Start()
    {
        if(PlayerPrefs.HasKey("push_device_token"))
        {
            deviceToken.Value = PlayerPrefs.GetString("push_device_token");
        } else
        {
            EnablePush();
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            os.Value = "android";
        } else
        {
            // Every platform other than Android, the editor included, reports "ios".
            os.Value = "ios";
        }
    }
    /// <summary>
    /// OnEnable runs before Start, so these handlers are in place before Start's EnablePush can
    /// finish registering; OnDisable removes them again.
    /// </summary>
    private void OnEnable()
    {
        // Registering callbacks
        NotificationService.DidFinishRegisterForRemoteNotificationEvent += DidFinishRegisterForRemoteNotificationEvent;
        NotificationService.DidLaunchWithRemoteNotificationEvent += DidLaunchWithRemoteNotificationEvent;
        NotificationService.DidReceiveRemoteNotificationEvent += DidReceiveRemoteNotificationEvent;
    }
    private void OnDisable()
    {
        // Un-registering callbacks
        NotificationService.DidFinishRegisterForRemoteNotificationEvent -= DidFinishRegisterForRemoteNotificationEvent;
        NotificationService.DidLaunchWithRemoteNotificationEvent -= DidLaunchWithRemoteNotificationEvent;
        NotificationService.DidReceiveRemoteNotificationEvent -= DidReceiveRemoteNotificationEvent;
    }

    private void DidReceiveRemoteNotificationEvent(CrossPlatformNotification _notification)
    {
        Debug.Log("Received DidReceiveRemoteNotificationEvent : " + _notification);
        popupsManager.DisplayPopup(_notification.AlertBody);
    }

    private void DidFinishRegisterForRemoteNotificationEvent(string _deviceToken, string _error)
    {
        Debug.Log("Error : " + _error);
        Debug.Log("Device Token : " + _deviceToken);
        // Only a registration without an error stores its token, so a failed one is tried again on
        // the next start.
        if (!string.IsNullOrEmpty(_error))
        {
            popupsManager.DisplayPopup(_error);
            return;
        }
        deviceToken.Value = _deviceToken;
        PlayerPrefs.SetString("push_device_token", _deviceToken);
    }

    private void DidLaunchWithRemoteNotificationEvent(CrossPlatformNotification _notification)
    {
        Debug.Log("Application did launch with remote notification.");
        Debug.Log(_notification);
        popupsManager.DisplayPopup(_notification.AlertBody);

    }
}
