/*
 * Drives the hook from a touch button. Start registers this object with the touch controller for
 * enabled, non-remote hooks and tints the button red. TouchTap broadcasts ToggleHook when the tap
 * is accepted, and ToggleHook plays the animation, announces the change upward, logs it and tints
 * the button yellow while moving, then red when up or green when down. InitialStateSync repeats
 * the current state upward without animating.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SimAircraftHookControl : MonoBehaviour {
	public AnimationMixer animationMixer;
	public bool hookDown;
	public bool isDisabled;
	public bool isRemote;
	
    public bool requireGearDown_to_drop_hook = false;

	private float animationSpeed = 2.5f;
	private bool inprogress = false;
	private Image tapHookImage;
	
	private StatTextManager statsText;

	// Use this for initialization
	void Start () 
	{
		// Looked up for every instance, and ToggleHook calls it without a null check, so a
		// StatTextManager must exist in the scene.
		statsText = FindObjectOfType<StatTextManager>();
		if(!isDisabled && !isRemote)
		{
			FindObjectOfType<AdvancedTouchControlController>().goHook = this.gameObject;
			FindObjectOfType<AdvancedTouchControlController>().EnableTapHook(true);
			tapHookImage = FindObjectOfType<AdvancedTouchControlController>().buttonHook.GetComponent<Image>();
			if(tapHookImage)
				tapHookImage.color = Color.red;
		}
	}

	void TouchTap(string source)
	{
		switch(source)
		{
		case "tapHook":
            if (requireGearDown_to_drop_hook)
            {
                // With requireGearDown_to_drop_hook set, taps are ignored while the gear is up,
                // whichever way the hook would move.
                if (animationMixer.gearDown)
                {
                    BroadcastMessage("ToggleHook");
                }
            }
            else
            {
                BroadcastMessage("ToggleHook");
            }
			break;
		}
	}
    
    void InitialStateSync()
    {
        if (hookDown)
        {
            SendMessageUpwards("HookDown", animationSpeed, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SendMessageUpwards("HookUp", animationSpeed, SendMessageOptions.DontRequireReceiver);
        }
    }

    public IEnumerator ToggleHook()
    {
        // inprogress blocks a second raise while the previous raise's wait is still running.
        if (hookDown && !inprogress)
        {
            inprogress = true;
            animationMixer.HookUp(false, animationSpeed);
            SendMessageUpwards("HookUp", animationSpeed, SendMessageOptions.DontRequireReceiver);

            statsText.AddText("Hook up");

            hookDown = false;
            if (tapHookImage)
                tapHookImage.color = Color.yellow;
            // 10 / 2.5 gives a 4 s wait before the button shows the settled colour.
            yield return new WaitForSeconds(10/animationSpeed);
            if (tapHookImage)
                tapHookImage.color = Color.red;
            inprogress = false;
        }
        else if (!hookDown && !inprogress)
        {
            animationMixer.HookUp(true, animationSpeed);
            SendMessageUpwards("HookDown", animationSpeed, SendMessageOptions.DontRequireReceiver);
            statsText.AddText("Hook down");

            hookDown = true;
            if (tapHookImage)
                tapHookImage.color = Color.yellow;
            yield return new WaitForSeconds(10/animationSpeed);
            if (tapHookImage)
                tapHookImage.color = Color.green;
        }
    }
}
