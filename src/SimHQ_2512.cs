/*
 * At startup, hands two fixed tables, Cd and Cl, to this object and its children through setCd and
 * setCl messages. Each table has 47 entries, the last eight of them zero, so the two line up index
 * by index.
 */
using UnityEngine;

public class SimHQ_2512 : MonoBehaviour {

	float[] Cd = new float[]{0.000000f, 0.104990f, 0.209980f, 0.314970f, 0.419960f, 0.524950f, 0.629940f, 0.734930f, 0.629940f, 0.524950f, 0.419960f, 0.314970f, 0.209980f, 0.104990f, 0.091720f, 0.080170f, 0.076480f, 0.039180f, 0.028750f, 0.023550f, 0.019120f, 0.020810f, 0.021270f, 0.021650f, 0.021230f, 0.020240f, 0.019520f, 0.018200f, 0.017180f, 0.017240f, 0.019680f, 0.023150f, 0.027170f, 0.031630f, 0.034940f, 0.041830f, 0.054290f, 0.067890f, 0.088090f, 0.000000f, 0.000000f, 0.000000f, 0.000000f, 0.000000f, 0.000000f, 0.000000f, 0.000000f};
	float[] Cl = new float[]{-0.025780f, -0.02762143f, -0.029746154f, -0.032225f, -0.035154548f, -0.038670f, -0.042966668f, -0.0483375f, -0.05524286f, -0.064450f, -0.077340f, -0.096675f, -0.128900f, -0.193350f, -0.389600f, -0.428900f, -0.484300f, -0.555300f, -0.452600f, -0.313100f, -0.195100f, -0.095800f, -0.012800f, 0.188600f, 0.415700f, 0.505000f, 0.624600f, 0.749000f, 0.859300f, 0.951400f, 1.030800f, 1.109400f, 1.184300f, 1.250400f, 1.262400f, 1.246000f, 1.223700f, 1.223000f, 1.179400f, 0.000000f, 0.000000f, 0.000000f, 0.000000f, 0.000000f, 0.000000f, 0.000000f, 0.000000f};

	// Use this for initialization
	void Start () {
	// Default BroadcastMessage options require a receiver, so Unity logs an error if nothing here
	// or below handles setCd; setCl follows in the same frame.
	BroadcastMessage("setCd", Cd);
	BroadcastMessage("setCl", Cl);
	}

}
