using System.Collections.Generic;

// The lobby's news ticker: messages wait in the order they came, and UI_TextScroll takes the next one
// each time its text has scrolled away (an empty text while none waits).
public class GCMMessageManager
{
	public static readonly GCMMessageManager instance = new GCMMessageManager();

	Queue<string> m_messages = new Queue<string>();

	// The lobby starts with an empty ticker.
	public void Init()
	{
		m_messages.Clear();
	}

	public void AddMessage(string message)
	{
		m_messages.Enqueue(message);
	}

	public string GetMessage()
	{
		return m_messages.Count > 0 ? m_messages.Dequeue() : string.Empty;
	}
}
