/*
 * Adds mesh colliders to a parent's children one per 0.05 seconds, showing a percentage on a
 * tagged TextMesh as it goes. When the last child is done, it hides the counter, stops repeating
 * and sends LoadMission upward.
 */
using UnityEngine;

public class AutoAddMeshCollider : MonoBehaviour
{
	public Transform parentTransform;

	private int counter;

	public TextMesh counterText;

	public bool countProgress = true;

	private void Start()
	{
		base.InvokeRepeating("AddMesh", 0f, 0.05f);
		GameObject counterObject = GameObject.FindGameObjectWithTag("CounterText");
		if (counterObject)
		{
			this.counterText = counterObject.GetComponent<TextMesh>();
		}
	}

	private void AddMesh()
	{
		if (this.countProgress && this.counterText != null)
		{
			// The percentage is taken before the current child is processed: child 3 of 12 shows
			// 25%.
			this.counterText.text = (Mathf.Round((float)this.counter / (float)this.parentTransform.childCount * 100f)).ToString() + "%";
		}
		Transform child = this.parentTransform.GetChild(this.counter);
		// Children that already have any collider are skipped, shadow settings included.
		if (child.GetComponent<Collider>() == null)
		{
			child.gameObject.AddComponent<MeshCollider>();
			if (child.GetComponent<Renderer>())
			{
				child.GetComponent<Renderer>().castShadows = false;
			}
			if (child.GetComponent<Renderer>())
			{
				child.GetComponent<Renderer>().receiveShadows = true;
			}
		}
		this.counter++;
		if (this.counter >= this.parentTransform.childCount)
		{
			if (this.countProgress && this.counterText != null)
			{
				this.counterText.gameObject.SetActive(false);
			}
			base.CancelInvoke("AddMesh");
			base.SendMessageUpwards("LoadMission", SendMessageOptions.DontRequireReceiver);
		}
	}
}
