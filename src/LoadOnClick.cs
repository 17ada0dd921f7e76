/*
 * Lets UI buttons load a scene by build index or show the loading panel.
 */
using UnityEngine;

public class LoadOnClick : MonoBehaviour {

    public GameObject loadingPanel;

    public void LoadScene(int level)
    {
        Application.LoadLevel(level);
    }
    public void LoadingPanel()
    {
        loadingPanel.SetActive(true);
    }
}
