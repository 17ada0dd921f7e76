/*
 * Spins its object about its local down axis at speed degrees per second.
 */
using UnityEngine;

public class spin : MonoBehaviour
{
    public float speed = 10f;

    void Update() 
    {
        transform.Rotate(Vector3.down, speed * Time.deltaTime);
    }

}
