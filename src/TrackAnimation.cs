/*
 * Each frame turns the rigidbody's speed and yaw rate into playback speeds for the left and right
 * track animation clips, and derives the engine and track audio pitch and volume from the same
 * motion. The clip speeds are public, and TrackScroll reads them to scroll the track textures.
 */
using UnityEngine;

public class TrackAnimation : MonoBehaviour 
{
	public Rigidbody mainRig;
	public AnimationClip clip_L_Track;
	public AnimationClip clip_R_Track;
    public AudioSource audio_Engine;
    public AudioSource audio_Track;

	public float speedSense = 5;
    public float turnSense = 30;
	float turn_factor;
	float speed_factor;
	float speed;
	float angular_vel;
    float angular_vel_abs;
    float direction_factor;
	public float clip_L_spd;
	public float clip_R_spd;

    public float audio_idle_pitch = 0.3f;
    public float audio_accel_fact = 0.05f;
    Transform t;

	void Start () 
	{
		// Applied once, so the value in use is 75 % of the inspector value, for example 5 → 3.75.
		speedSense = speedSense * 0.75f;		
		t = transform;
		PrepareAnimation(clip_L_Track);
		PrepareAnimation(clip_R_Track);
	}

	void Update ()
	{
		speed = mainRig.velocity.magnitude;
		angular_vel = t.InverseTransformDirection(mainRig.angularVelocity).y;
        angular_vel_abs = Mathf.Abs(angular_vel);
        // The factor is 1 when moving straight ahead, 0 when sliding sideways and -1 when
        // reversing. Because it also multiplies the clip speeds, reversing at 2 m/s gives a clip
        // speed of -7.5, and the tracks run backwards.
        direction_factor = 1f - Vector3.Angle(mainRig.velocity,transform.forward) / 90f;
		speed_factor = speedSense * speed;
        turn_factor = angular_vel * turnSense * direction_factor;
        // The clamp runs before the direction factor, so when moving forward neither track plays
        // backwards during a sharp turn.
        clip_L_spd = Mathf.Max(speed_factor + turn_factor,0)  * direction_factor;
        clip_R_spd = Mathf.Max(speed_factor - turn_factor,0)  * direction_factor;
        GetComponent<Animation>()[clip_L_Track.name].speed = clip_L_spd;
        GetComponent<Animation>()[clip_R_Track.name].speed = clip_R_spd;
        // Yaw rate counts ten times as much as linear speed. For example, 10 m/s straight ahead
        // gives 0.3 + 10 × 0.05 = 0.8; the volume is set to the same value.
        audio_Engine.pitch = audio_idle_pitch + (speed + angular_vel_abs * 10)  * audio_accel_fact;
        audio_Engine.volume = audio_Engine.pitch;
        audio_Track.pitch = audio_Engine.pitch;
        // This has no idle term, so the tracks are silent when the tank is at rest.
        audio_Track.volume = (speed + angular_vel_abs * 10) * audio_accel_fact;
	}

    /// <summary>
    /// Blend mode lets both track clips play at the same time. A speed of 0 keeps them still until
    /// Update sets their speeds.
    /// </summary>
    void PrepareAnimation(AnimationClip clip)
    {
        GetComponent<Animation>()[clip.name].blendMode = AnimationBlendMode.Blend;	
        GetComponent<Animation>().Blend(clip.name);
        GetComponent<Animation>()[clip.name].speed = 0;	
    }

    void EngineFailed()
    {
        audio_Engine.volume = 0;
        audio_Track.volume = 0;
        // Sound is muted before the component is removed, because nothing updates it afterwards.
        Destroy(GetComponent<TrackAnimation>());
    }
}
