/*
 * CloseAll hides the login, sign-in and recovery panels. SwitchUI shows only the direct child
 * whose name equals uiName; a name that matches no child hides them all.
 */
using UnityEngine;

public class UserUIs : MonoBehaviour
{
	public GameObject loginWrapper, signinWrapper, passwordRecoveryWrapper;

	public void CloseAll() {
		loginWrapper.SetActive(false);
		signinWrapper.SetActive(false);
		passwordRecoveryWrapper.SetActive(false);
	}

	public void SwitchUI(string uiName) {
		foreach(Transform child in transform) {
			child.gameObject.SetActive(child.name == uiName);
		}
	}
}
