/*
 * Serializable wrapper that nests one UserDTO under the field name User.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

[Serializable]
public class SignInUser
{
    public UserDTO User;
}
