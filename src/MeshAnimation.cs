/*
 * Shows the objects one at a time, each replacing the previous after delay seconds; the last one
 * stays active and the chain stops.
 */
using UnityEngine;

public class MeshAnimation : MonoBehaviour {
	
	public GameObject[] gameObjects;
	
	public int i=0;
	
	public float delay = 2;
	
	// Use this for initialization
	void Start () {
		Invoke("NextAnimate",delay);
	}
	
	void NextAnimate(){
		if(i<gameObjects.Length){
			
			if((i-1)>=0){
				gameObjects[i-1].SetActive(false);
			}
			
			gameObjects[i].SetActive(true);
			
			
			Invoke("NextAnimate",delay);
		}
		i++;
		
	}
}
