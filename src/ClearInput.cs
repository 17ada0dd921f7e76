/*
 * Empties the linked input field when its clear button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
public class ClearInput : MonoBehaviour {

    public InputField inputText;

    public void ClearClicked()
    {
        inputText.text = string.Empty;
    }
}
