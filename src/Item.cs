/*
 * Makes a track object react to cars: obstacles get knocked away and later respawn, nitro pickups
 * give nitro and respawn, and the finish line counts laps and shows lap banners. Start caches the
 * spawn transform and physics settings, and reset writes that state back. recycle hides the object
 * until a timer calls reset again. beHit latches after the first car contact so each spawn gives
 * its effect once, except the end flag, which clears it at once. Hit sounds play only for cars
 * that are not AI.
 */
using UnityEngine;

[System.Serializable]
public class Item : MonoBehaviour {

    public enum ItemType {
        NitroBlue,
        Obstacle,
        EndFlag,
        NitroYellow,
        None
    }

    public ItemType iType;
    public Collider iCollider;              // 碰撞检测器
    public float nitroVolume = 20;          // 氮气含量
    public int destroyScore = 10;           // 撞击得分

    protected bool beHit = false;           // 是否被玩家弄到过
    protected Transform trans;              // Transform缓存
    private Rigidbody rigid;                // Rigidbody缓存

    public string hitCarSndName;            // 车撞击音效
    
    // 记录原始各项信息以便达到能够reset的目的
    private Vector3 originPos = Vector3.zero;
    private Vector3 originAngle = Vector3.zero;
    private Vector3 originScale = Vector3.one;
    private bool useGravity = true;
    
    void Start () {
        trans = transform;
        // Origin values must be cached before reset, because reset writes them back onto the
        // transform.
        originPos = trans.position;
        originAngle = trans.eulerAngles;
        originScale = trans.localScale;
        rigid = trans.GetComponent<Rigidbody>();
        if (rigid != null) useGravity = rigid.useGravity;

        // Falls back to this object's own collider when none was assigned in the Inspector, so
        // reset has something to re-enable.
        if (iCollider == null && trans.GetComponent<Collider>() != null)
            iCollider = trans.GetComponent<Collider>();

        reset();
    }
    
    void Update () {
        updateState();
    }

    // 用于障碍物碰撞车辆时的特效
    void OnCollisionEnter (Collision colInfo) {
        // The collider hit may sit on a child of the car, so the parent is checked too; only one
        // level up is searched.
        XCarController car = colInfo.transform.GetComponent<XCarController>();
        if (car == null && colInfo.transform.parent != null) {
            car = colInfo.transform.parent.GetComponent<XCarController>();
        }
        if (car != null) {
            if (hitCarSndName != null && hitCarSndName.Length > 0 && !car.isAI)
                AudioPlayer.instance.playSound(hitCarSndName);
                
            if (! beHit) {
                beHit = true;
                switch (iType) {
                    // 障碍物
                    case ItemType.Obstacle :
                        // Only the player's car raises the city-break tip and counter; AI cars
                        // still knock the obstacle away.
                        if (car == RaceScene.instance.playerCarEngine) {

                            GameUI.instance.resetTip(GameUI.TipType.CityBreak, true);
                            ++GameUI.instance.cityBreakCount;
                        }
                        // Only non-kinematic bodies are launched, at half the impact's relative
                        // velocity, e.g. a hit at 30 sends the obstacle off at 15.
                        if (rigid != null && (!rigid.isKinematic))
                            rigid.velocity = colInfo.relativeVelocity * 0.5f;
                        // After the delay given to DelayInvoke (2), the obstacle is hidden; a
                        // tween with no properties and duration 10 then acts as a timer whose
                        // completion calls reset, restoring the obstacle at its spawn pose.
                        StartCoroutine(DelayInvoke.start(()=>{
                            recycle();
                            Go.to(this, 10, new GoTweenConfig()).setOnCompleteHandler((c)=>{reset();});
                        }, 2));
                    break;
                }
            }
        }
    }

    // 用于氮气和终点线触发车辆时的特效
    void OnTriggerEnter (Collider col) {
        // Unlike the collision path, the hierarchy root is checked, so a trigger touching any
        // child of the car counts.
        XCarController car = col.transform.root.GetComponent<XCarController>();
        if (car != null) {
            if (hitCarSndName != null && hitCarSndName.Length > 0 && !car.isAI)
                AudioPlayer.instance.playSound(hitCarSndName);

            if (! beHit) {
                beHit = true;
                switch (iType) {
                    // 氮气蓝
                    // 氮气黄
                    case ItemType.NitroBlue:
                    case ItemType.NitroYellow:
                        // The item type is passed so the car can tell blue from yellow nitro; the
                        // pickup then hides and returns when a tween timer of length 2 completes.
                        car.addNitro(nitroVolume, iType, true);
                        recycle();
                        Go.to(this, 2, new GoTweenConfig()).setOnCompleteHandler((c)=>{reset();});
                        break;
                    // 终点
                    case ItemType.EndFlag :
                        beHit = false; // 加上，否则跑多圈不会执行。
                        // 统计圈数
                        if (!car.isAI && XGlobal.instance.curCfgMatch.type != XGameConfigs.MatchType.Elimination)
                        {
                            // AI cars and Elimination matches take the else branch, which only
                            // advances the lap and shows no banner.
                            int preLap = car.getCurLap();          // 之前的圈数
                            car.updateLap(1);
                            int nowLap = car.getCurLap();          // 之后的圈数
                            // Banner choice traced: nowLap 0 shows LAP2 when the match has 2 laps,
                            // else FINISH; preLap 0 to nowLap 1 shows FINISH; any nowLap above 1
                            // hides the banner; other transitions change nothing. The display
                            // child and its LAP2 and FINISH children must exist, since Find
                            // returning null would make .gameObject throw.
                            if (nowLap == 0)
                            {
                                // 圈数为0时, 延时显示LAP2或FINISH
                                StartCoroutine(DelayInvoke.start(()=>
                                {
                                    trans.Find("display").gameObject.SetActive(true);
                                    if (XGlobal.instance.curCfgMatch.lap == 2)
                                    {
                                        trans.Find("display/LAP2").gameObject.SetActive(true);
                                        trans.Find("display/FINISH").gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        trans.Find("display/LAP2").gameObject.SetActive(false);
                                        trans.Find("display/FINISH").gameObject.SetActive(true);
                                    }
                                }, 15));
                            }
                            else if (nowLap == 1 && preLap == 0)
                            {
                                // 延时显示FINISH
                                StartCoroutine(DelayInvoke.start(()=>
                                {
                                    trans.Find("display").gameObject.SetActive(true);
                                    trans.Find("display/LAP2").gameObject.SetActive(false);
                                    trans.Find("display/FINISH").gameObject.SetActive(true);
                                }, 15));
                            }
                            else if (nowLap > 1)    // 在通过第1圈LAP2后, 隐藏
                            {
                                // Hiding uses a shorter delay (5) than showing (15).
                                StartCoroutine(DelayInvoke.start(()=>
                                {
                                    trans.Find("display").gameObject.SetActive(false);
                                }, 5));
                            }
                        }
                        else
                        {
                            car.updateLap(1);
                        }
                    break;
                }
            }
        }
    }

    // 重置显示
    protected void reset() {
        // Clearing beHit lets the respawned item give its effect again.
        beHit = false;
        trans.localScale = originScale;
        trans.eulerAngles = originAngle;
        trans.position = originPos;
        // Gravity is restored from the value cached in Start; velocities are zeroed only on
        // non-kinematic bodies so a knocked obstacle comes back at rest.
        if (rigid != null) {
            rigid.useGravity = useGravity;
            if (! rigid.isKinematic) {
                rigid.velocity = Vector3.zero;
                rigid.angularVelocity = Vector3.zero;
            }
        }
        if (iCollider != null) {
            iCollider.enabled = true;
        }

        // Reactivating undoes recycle; reset relies on trans, so it can only run after Start has
        // set it.
        gameObject.SetActive(true);
    }

    protected void recycle () {
        // A deactivated object gets no Update or collision callbacks until reset reactivates it.
        gameObject.SetActive(false);
    }

    void updateState () {
    }
}
