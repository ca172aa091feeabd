using UnityEngine;

/// <summary>
/// Shows one message at a time on screen for a few seconds; the game's own commentary only while
/// commentary is on.
/// </summary>
public class MessageHandlerGUI : MonoBehaviour
{
    public static float forwardTime;
    public static float halfwayTime;

    public float showTime = 3.0f;

    // Shared, so a message stays up after the object that sent it switches itself off; the first
    // handler in the scene draws it.
    static string message;
    static float messageEnd;

    public void SendMessage(string text, bool always)
    {
        if (!always && Settings.comChoice != 1)
        {
            return;
        }

        message = text;
        messageEnd = Time.time + showTime;

        if (Settings.messageToneSet)
        {
            Settings.messageToneSet.Play();
        }
    }

    void OnGUI()
    {
        if (Time.time < messageEnd && FindObjectOfType(typeof(MessageHandlerGUI)) == this)
        {
            GUI.Label(new Rect(10, 10, Screen.width - 20, 30), message);
        }
    }
}
