/*
 * Logs each message body and relays it to any subscribers through a static event. The string
 * overload wraps text and an optional title into a body with no type.
 */
using System;
using UnityEngine;

public struct MessageBody {
	public string type;
	public string title;
	public string message;

    public override string ToString()
    {
		return $"Message. type: {type}, title: {title}, message: {message}";
    }
}

public class MessagesManager : MonoBehaviour
{
	/// <summary>
	/// Starts with an empty handler, so raising the event with no subscribers does not throw.
	/// </summary>
	public static event Action<MessageBody> OnMessage = (a) => { };

	public static void OpenMessage(MessageBody mb) {
		Debug.Log(mb);
		OnMessage(mb);
	}
	public static void OpenMessage(string msg, string title = "") {
		OpenMessage(new MessageBody { title = title, message = msg });
	}

	[ContextMenu("Test()")]
    public void Test()
    {
		OpenMessage(new MessageBody {
			message = "Hello",
			title = "Title"
		});
    }
}
