/*
 * Exposes the last-awakened instance and the player's car controller.
 */
using UnityEngine;

public class RaceScene : MonoBehaviour {
    public static RaceScene instance;
    public XCarController playerCarEngine;

    void Awake () {
        instance = this;
    }
}
