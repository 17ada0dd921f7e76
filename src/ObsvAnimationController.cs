/*
 * Holds roll, pitch and yaw values, per-axis sensitivities, previous orientation vectors and an
 * AnimationMixer reference, with no methods.
 */
using System.Security.Authentication;
using UnityEngine;

public class ObsvAnimationController : MonoBehaviour
{
	
	public float vRoll;
	public float vPitch;
	public float vYaw;
	Transform t;
	public float ail_Sense = 1;
	public float ele_Sense = 1;
	public float rud_Sense = 1;
	Vector3 prevFwd, prevUp;
	public AnimationMixer animationMixer;
}
