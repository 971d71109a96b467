/*
 * Keeps the last-awakened instance, a city-break counter and tip objects; resetTip shows or hides
 * the one at a TipType's index.
 */
using UnityEngine;

public class GameUI : MonoBehaviour {
    public static GameUI instance;

    public enum TipType {
        CityBreak
    }

    public GameObject[] tips;               // 按TipType排列的提示
    public int cityBreakCount;

    void Awake () {
        instance = this;
    }

    public void resetTip (TipType type, bool show) {
        tips[(int)type].SetActive(show);
    }
}
