using UnityEngine;
using UnityEngine.UI;

public class DebugX: MonoBehaviour
{
    public Text bindLogText; // optional access for on device debug messages
    public static string lastMessage;

    // static reference so the static Log method can reach the text
    private static Text _bindLogText;

    void Start()
    {
        // Copies the instance field into the static field; with several instances, the last one to
        // start wins.
        _bindLogText = bindLogText;
    }

    void OnDestroy()
    {
        // Clears the static reference so Log does not write to a destroyed Text.
        _bindLogText = null;
    }

    // on device non intrusive message
    public static void Log(string msg)
    {
        lastMessage = msg;
        Debug.Log (msg);

        if (_bindLogText != null) {
            _bindLogText.text = lastMessage;
        }
    }
}
