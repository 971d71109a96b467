/*
 * Exposes the last-awakened instance, the current match settings and the car colour list.
 */
using UnityEngine;

public class XGlobal : MonoBehaviour {
    public static XGlobal instance;
    public XGameConfigs.Match curCfgMatch;
    public Color[] carColors;

    void Awake () {
        instance = this;
    }
}
