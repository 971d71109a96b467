/*
 * Destroys its own GameObject once destorySelfTime seconds have passed after Start.
 */
using UnityEngine;
using System.Collections;

public class DestorySelf : MonoBehaviour {
    public float destorySelfTime = 1f;

    IEnumerator Start () {
        yield return new WaitForSeconds (destorySelfTime);
        Destroy (gameObject);
    }
}
