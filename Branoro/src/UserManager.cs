using System;
using System.Collections;
using Branoro.Popups;
using SceneAgnostic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Logs the user in and out, registers new users and asks for password reminders on the server.
/// </summary>
public class UserManager : MonoBehaviour
{
    /// <summary>
    /// Raised with the permission level; null after logout.
    /// </summary>
    public static event Action<string> StateChanged = (permissionLevel) => { };

    public UserData userData;
    public PopupsManager popupsManager;
    public ProjectEvent loggedInChanged;

    public string url = "https://gate.example/api/User/";

    // Kept across scene loads, not across app restarts.
    static bool loggedIn;
    static string level;

    public bool LoggedIn { get => loggedIn; private set => loggedIn = value; }

    /// <summary>
    /// A Main scene loaded again reports the logged-in user as a login does, once its listeners have started.
    /// </summary>
    IEnumerator Start()
    {
        yield return null;
        if (LoggedIn)
        {
            StateChanged(level);
            loggedInChanged.Raise();
        }
    }

    public void Login()
    {
        StartCoroutine(Posting("Login", JsonUtility.ToJson(userData.UserDTO), OnUserAnswer));
    }

    public void SignIn()
    {
        StartCoroutine(Posting("SignIn", JsonUtility.ToJson(new SignInUser { User = userData.UserDTO }), OnUserAnswer));
    }

    public void RequestPasswordReminder(string email)
    {
        StartCoroutine(Posting("PasswordReminder", JsonUtility.ToJson(new UserDTO { Email = email }), answer => Debug.Log("Password reminder sent to " + email)));
    }

    public void Logout()
    {
        LoggedIn = false;
        StateChanged(null);
        loggedInChanged.Raise();
    }

    public void ClearAllUserData()
    {
        var vars = userData.UserVars;
        foreach (var v in new[] { vars.name, vars.surname, vars.email, vars.password, vars.activity, vars.company, vars.role })
        {
            v.Value = string.Empty;
        }
        vars.rememberme.Value = false;
    }

    void OnUserAnswer(string json)
    {
        UserDTO user = JsonUtility.FromJson<UserDTO>(json);
        userData.UserDTO = user;
        LoggedIn = true;
        level = user.Status;
        StateChanged(level);
        loggedInChanged.Raise();
    }

    /// <summary>
    /// Failures go to a popup with the request's error; the answer is handed on only on success.
    /// </summary>
    IEnumerator Posting(string route, string json, Action<string> onSuccess)
    {
        UnityWebRequest www = WWWHelper.JsonPost(url + route, json, true);
        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.LogWarning(www.error);
            popupsManager.DisplayPopup(www.error);
            www.Dispose();
            yield break;
        }
        try
        {
            onSuccess(www.downloadHandler.text);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            popupsManager.DisplayPopup(e.Message);
        }
        www.Dispose();
    }
}
