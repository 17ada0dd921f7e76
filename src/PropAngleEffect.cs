/*
 * Fades a propeller overlay in as the main camera sees the prop nearly edge-on: each frame it
 * measures the angle between the prop's forward axis and the camera's line of sight, and maps 75
 * to 90 degrees onto alpha 0 to 0.25. It hides when the spinning prop renderer is disabled and is
 * destroyed on simplified graphics.
 */
using UnityEngine;

public class PropAngleEffect : MonoBehaviour
{

    public Renderer spinPropRenderer;

    Transform t;

    Transform tCam;

    float angle;

    float trans;

    Color orgColor;

    // Use this for initialization
    void Start()
    {
        t = transform;

        tCam = new GameObject().transform;
        tCam.parent = t;
        tCam.localPosition = Vector3.zero;

        orgColor = GetComponent<Renderer>().material.GetColor("_Color");

        if (GlobalGraphics.simplifyGraphic == 1 || GlobalGraphics.isLowMemoryDevice)
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!spinPropRenderer.enabled)
        {
            GetComponent<Renderer>().enabled = false;
            return;
        }
        if (!spinPropRenderer.isVisible)
        {
            return;
        }
        tCam.position = Camera.main.transform.position;
        tCam.LookAt(t);

        // Folding into 0 to 90 treats front and back views alike. Then trans is 0 up to 75 degrees
        // and 1 at 90; for example, 82.5 gives 0.5 and an alpha of 0.125.
        angle = Vector3.Angle(t.forward, tCam.forward);
        if (angle > 90)
        {
            angle = 180 - angle;
        }


        trans = Mathf.Max(angle - 75, 0) / 15;
        if (trans <= 0)
        {
            GetComponent<Renderer>().enabled = false;
        }
        else
        {
            GetComponent<Renderer>().enabled = true;
        }
        GetComponent<Renderer>().material.SetColor("_Color", new Color(orgColor.r, orgColor.g, orgColor.b, trans * 0.25f));
    }
}
