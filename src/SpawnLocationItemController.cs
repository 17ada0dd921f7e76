/*
 * A list row that passes its spawn location up to the panel's SelectButton_Click.
 */
using UnityEngine;

public class SpawnLocationItemController : MonoBehaviour {

	public UnityEngine.UI.Text txtLocName;
	public SpawnLocation spawnLocation;
	
	public void selectButton_click(){
		
		SendMessageUpwards("SelectButton_Click", spawnLocation);
		
	}
}
