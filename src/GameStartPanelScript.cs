/*
 * On start, moves the camera mover to its default position 0; taps are received but ignored.
 */
using UnityEngine;

public class GameStartPanelScript : MonoBehaviour {

    public GameObject FlightEnvironmentObject;
    public CameraManager cameraManager;
    public CameraMover cameraMover;
    public NaviText naviText;
    
    void Start() {
        cameraMover.SetCurrentPos(0); // go to default pos
    }

    void TouchTap(string source) {


    }

}
