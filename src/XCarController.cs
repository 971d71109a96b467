using UnityEngine;

/// <summary>
/// A car in the race: the player's or an AI one. Counts its laps and holds its nitro.
/// </summary>
public class XCarController : MonoBehaviour {
    public bool isAI;
    public float nitro;                     // 氮气量

    // -1 before the start line, so the crossing at the start makes it 0.
    private int curLap = -1;

    public void addNitro (float volume, Item.ItemType type, bool fromItem) {
        nitro += volume;
    }

    public int getCurLap () {
        return curLap;
    }

    public void updateLap (int n) {
        curLap += n;
    }
}
