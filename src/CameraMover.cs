/*
 * Eases the camera toward one of several preset positions, keeping its own z, by lerping toward
 * the chosen target every frame. NextPosition and PrevPosition step through the list and clamp at
 * both ends. SetLastPos jumps to the last entry and remembers the index that the next PrevPosition
 * returns to.
 */
using UnityEngine;

public class CameraMover : MonoBehaviour {
	public Transform[] positions;
	public float smooth = 50f;
	Vector3 currentPos;
	public int currentIndex = 0;
	int prevIndex = -1;
	
	// Use this for initialization
	void Start () {
		SetCurrentPos(currentIndex);
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = Vector3.Lerp(transform.position, currentPos, Time.fixedDeltaTime * smooth);
	}

	public void SetCurrentPos(int index){
		currentIndex = index;
		// A null entry leaves the target unchanged, but currentIndex still moves.
		if(positions[currentIndex]){
			currentPos = new Vector3(positions[currentIndex].position.x,positions[currentIndex].position.y,transform.position.z);
		}
	}

	public int GetCurrentPos(){
		return currentIndex;
	}

	public void NextPosition(){
		currentIndex++;
		if(currentIndex>=positions.Length){
			currentIndex = positions.Length-1;
		}
		SetCurrentPos(currentIndex);
	}

	public void PrevPosition(){
		if(prevIndex!=-1){
			SetCurrentPos(prevIndex);
			prevIndex = -1;
		}else{
			currentIndex--;
			if(currentIndex<0){
				currentIndex = 0;
			}
			SetCurrentPos(currentIndex);
		}
	}

	public void SetLastPos(){
		prevIndex = currentIndex;
		SetCurrentPos(positions.Length-1);
	}
}
