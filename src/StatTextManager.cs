/*
 * Keeps a log of status lines. Each AddText call puts a new line on top unless it repeats the
 * previous one, shows the text, plays a sound and restarts a 5 s hide timer; Clear only empties
 * the text.
 */
using UnityEngine;

public class StatTextManager : MonoBehaviour
{
    public UnityEngine.UI.Text textStatText;
    public AudioSource aud;

    private string prevStr;

    private void Start()
    {
        textStatText.enabled = false;
        textStatText.text = string.Empty;
    }

    public void AddText(string str)
    {
        // Only the last string is compared, so A, B, A adds all three lines.
        if (str != prevStr)
        {
            textStatText.text = str + "\n" + textStatText.text;
            prevStr = str;
        }

        textStatText.enabled = true;

        if (IsInvoking("DisableText"))
        {
            CancelInvoke("DisableText");
        }
        Invoke("DisableText", 5);

        aud.enabled = true;
        aud.Play();
    }

    private void DisableText()
    {
        textStatText.enabled = false;
    }

    public void Clear()
    {
        textStatText.text = string.Empty;
    }
}
