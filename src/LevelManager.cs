using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Level select: shows a description and a start button for the chosen level.
/// </summary>
public class LevelManager : MonoBehaviour {

    public int levelNumber;

    // holds information on clicked button
    public bool pressed;

    public GameObject startButton;

    public Text description;

    public Image levelImage;

	// Use this for initialization
	void Start () {
        // Hidden until LevelDetail picks a level.
        startButton.SetActive(false);
    }
	
    // level description, each starting point number, will have particular text description
    public void LevelDetail(int level)
    {
        // store level number
        levelNumber = level;
        // The start button is shown for any level number, not just 0 to 2.
        startButton.SetActive(true);
        // for demo purpose, it will display level0 info. how to use CalveLia shopping center
        if (level == 0)
        {
            description.text = "this is description text for level 0, it will go to test scene where user are able to click on the shopping menu to buy items.";
        }
        // Any other level number keeps the previous description text.
        if(level == 1)
        {
            description.text = "this is description text for level 1, where nothing is made yet";
        }
        if(level == 2)
        {
            description.text = "this is description text for level 2, not even sure if i am going to make this scene";
        }

    }
    public void StartPressed(bool t)
    {
        pressed = t;
    }

    private void Update()
    {
        // Stays true until StartPressed(false), so this logs every frame.
        if (pressed)
        {
            Debug.Log("start button pressed with level " + levelNumber);
          

        }
    }
}
