/*
 * Stores the default zoom and its zoom-in and zoom-out limits as editable fields.
 */
using UnityEngine;

public class ZoomInfo : MonoBehaviour {
     
    public float defaultZoom = 5.0f;
    public float maxZoomIn = 2.5f;
    public float maxZoomOut = 10.0f;
}
