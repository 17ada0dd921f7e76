/*
 * An empty MonoBehaviour with only a public parameterless constructor.
 */
using UnityEngine;

public class GameManagerLOCAL : MonoBehaviour {
    public GameManagerLOCAL() {
    }
}
