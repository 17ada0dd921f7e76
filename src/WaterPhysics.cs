using UnityEngine;

public class WaterPhysics : MonoBehaviour {

    public Transform tCG;
    public float waterLevel;
    public Vector3 buoyancyCentreOffset;
    public float floatHeight = 2.0f;
    public float bounceDamp = 0.05f;

    private float forceFactor;

    //declare a local, which is recreated every frame
    //better to declare it here once
    private Vector3 actionPoint;

    //declare a local representing the 'uplift' force putting
    //objects into anti-gravity
    private Vector3 uplift;

    void Start () {
    }
    
    // FixedUpdate is called once per physics step
    void FixedUpdate () {
        if(tCG)
        {
            // Re-applies the centre of mass from tCG every physics step, so moving tCG takes
            // effect immediately.
            GetComponent<Rigidbody> ().centerOfMass = tCG.localPosition;
        } 
        actionPoint = transform.position + transform.TransformDirection(buoyancyCentreOffset);
        // forceFactor is 1 at water level, 0 at floatHeight above it, and greater than 1 below it.
        // Example: 1 above water with floatHeight 2 gives 0.5.
        forceFactor = 1.0f - ((actionPoint.y - waterLevel) / floatHeight);
		
        if(forceFactor > 0.0f)
        {
            // Counters gravity scaled by forceFactor, reduced in proportion to upward speed to
            // damp bouncing, and multiplied by mass.
            uplift = -Physics.gravity * (forceFactor - GetComponent<Rigidbody> ().velocity.y * bounceDamp) * GetComponent<Rigidbody> ().mass;
            GetComponent<Rigidbody> ().AddForceAtPosition(uplift, actionPoint);
        }
    }
}
