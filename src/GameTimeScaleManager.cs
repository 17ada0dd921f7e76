/*
 * Cycles the game speed on a tapTime touch and announces the new factor through showText.
 */
using UnityEngine;

public class GameTimeScaleManager : MonoBehaviour {

    void Start() {
    }

    void TouchTap(string source) {

        switch (source) {
            case "tapTime":
                Time.timeScale = Time.timeScale * 2;
                // The sequence is 1, 2, 4, then 1 again, because doubling 4 gives 8, which resets.
                if (Time.timeScale > 4) {
                    Time.timeScale = 1.0f;
                }
                BroadcastMessage("showText", "Time x" + Time.timeScale);
                break;
        }
    }

}
