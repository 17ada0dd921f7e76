/*
 * Keeps a networked rigidbody in step across clients. The master client writes the body's state
 * into the stream, and every other client reads it and eases its own copy toward the received pose
 * each frame.
 */
using UnityEngine;

public class SyncMovement : Photon.MonoBehaviour {
	
	public StaticObjectManagerNET objManager;
	public Rigidbody rigActor;
	
	Transform t;
	
	private Vector3 targetPos;
	private Quaternion targetRot;
	
	private int c;
	
	public float updatePeriod = 1.0f;
	
	//-------------------------------------------
	void Awake () {
		
		t = transform;
		targetPos = t.position;
		
	}
	
	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) {
		
		// Only the master client sends. The values must be read back in the same order they are
		// written: offset, rotation, velocity.
		if (stream.isWriting && PhotonNetwork.isMasterClient) {
			
			if (rigActor) {
				// The position is sent as an offset from this object's transform, and the receiver
				// adds its own transform position back.
				stream.SendNext(rigActor.position - t.position);
				stream.SendNext(rigActor.rotation);
				stream.SendNext(rigActor.velocity);
			}
			
		} else if (!PhotonNetwork.isMasterClient) {
			
			if (rigActor) {
			
				// Velocity is applied at once, but position and rotation are only stored as
				// targets for Update to ease toward.
				targetPos = (Vector3)stream.ReceiveNext() + t.position;
				targetRot = (Quaternion)stream.ReceiveNext();
				
				rigActor.velocity = (Vector3)stream.ReceiveNext();
				
			}
			
		}
		
	}
	
	void Update () {
		
		// The rigidbody is taken from the manager's actor as soon as one exists, so it can appear
		// after this component starts.
		if (rigActor == null && objManager.actor != null) {
			rigActor = objManager.actor.GetComponent<Rigidbody>();
		}
		
		if (!PhotonNetwork.isMasterClient && rigActor != null) {
			
			float d = Vector3.Distance(rigActor.position, targetPos);
			float deltaTime;
			
			// The ease factor grows with distance. At 2 units and 0.02 s per frame, a slow body
			// moves 4% of the gap in that frame, and a body faster than 5 units/s moves 0.02%.
			if (rigActor.velocity.magnitude < 5.0f) {
				deltaTime = d * Time.deltaTime;
				
			} else {
				deltaTime = d * Time.deltaTime * 0.005f;
				
			}
			
			// A gap of 200 units or more is not eased; after 50 such frames in a row, the body
			// jumps straight to the target.
			if (d < 200.0f) {
				rigActor.position = Vector3.Lerp(rigActor.position, targetPos, deltaTime);
				c = 0;
				
			} else {
				c ++;
				if (c >= 50) {
					rigActor.position = targetPos;
					c = 0;
				}
			}
			
			rigActor.rotation = Quaternion.Lerp(rigActor.rotation, targetRot, Time.deltaTime * 5.0f);
			
		}
		
		
	}
	
}
