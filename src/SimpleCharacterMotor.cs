/*
 * Moves a CharacterController each frame by moveDirection, read in local space and scaled by
 * deltaTime, adding gravity to its vertical part while airborne; nothing moves while the
 * controller is disabled.
 */
using UnityEngine;

public class SimpleCharacterMotor  : MonoBehaviour {

    public CharacterController charController;
    public bool     isGrounded;
    public float    gravity = 9.8f;
    public Vector3  moveDirection = Vector3.zero;
    public bool     isEnable = true;


	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        if (charController.enabled){
            isGrounded = charController.isGrounded;
            if (isGrounded){
                moveDirection.y = 0;
            }else{
                // Fall speed accumulates: after one second in the air y is about -9.8.
                moveDirection.y -= gravity * Time.deltaTime;
            }

            charController.Move(transform.TransformDirection(moveDirection)*Time.deltaTime);
        }
    }


    private void disable(){
        charController.enabled = false;
        isEnable=false;
    }

    private void EnableSimpleController(){
        charController.enabled = true;
        isEnable = true;
    }
}
