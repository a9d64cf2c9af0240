/*
 * Shows each relayed message by copying its title and text into two labels and activating the
 * wrapper; it stays subscribed only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagesUI : MonoBehaviour
{
	public Text title, body;
	public GameObject wrapper;

	void OnEnable()
	{
		MessagesManager.OnMessage += MessagesUI_OnMessage;
	}

	void OnDisable()
	{
		MessagesManager.OnMessage -= MessagesUI_OnMessage;
	}

	void MessagesUI_OnMessage(MessageBody mb)
	{
		title.text = mb.title;
		body.text = mb.message;
		wrapper.SetActive(true);
	}
}
