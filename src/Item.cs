/*
 * Runs a track pickup, obstacle or finish flag that reacts when a car touches it and then restores
 * itself. Start records the object's starting pose and gravity setting, and reset puts them back.
 * Collisions handle obstacles, and trigger entries handle nitro and the lap flag. The beHit flag
 * lets each item act only once per cycle. Obstacles and nitro hide themselves through recycle and
 * come back through reset after a delay.
 */
using System;
using UnityEngine;

[Serializable]
public class Item : MonoBehaviour
{
    public enum ItemType
    {
        NitroBlue,
        Obstacle,
        EndFlag,
        NitroYellow,
        None,
    }

    /// <summary>
    /// Selects which branch of OnCollisionEnter or OnTriggerEnter runs; types without a case only
    /// play the hit sound.
    /// </summary>
    public ItemType iType;
    public Collider iCollider;
    public string hitCarSndName;

    protected Transform trans;
    /// <summary>
    /// Guards the one-time effect; the hit sound plays on every contact, even while this flag is
    /// set.
    /// </summary>
    protected bool beHit = false;
    private Rigidbody rigid;
    /// <summary>
    /// Amount passed to XCarController.addNitro for nitro items.
    /// </summary>
    public float nitroVolume = 20;
    public int destroyScore = 10;

    /// <summary>
    /// Starting pose captured in Start, so reset restores the object to where it was placed in the
    /// scene.
    /// </summary>
    private Vector3 originPos = Vector3.zero;
    private Vector3 originAngle = Vector3.zero;
    private Vector3 originScale = Vector3.one;
    /// <summary>
    /// Keeps the rigidbody's own gravity setting so reset restores it.
    /// </summary>
    private bool useGravity = true;
    void Start()
    {
        trans = this.transform;
        originPos = trans.position;
        originAngle = trans.eulerAngles;
        originScale = trans.localScale;
        rigid = trans.GetComponent<Rigidbody>();
        if (rigid != null)
        {
            useGravity = rigid.useGravity;
        }
        // Falls back to the object's own collider, so reset can re-enable it.
        if (iCollider == null && trans.GetComponent<Collider>() != null)
        {
            iCollider = trans.GetComponent<Collider>();
        }
        reset();
    }
    void Update()
    {
        updateState();
    }
    void OnCollisionEnter(Collision colInfo)
    {
        // The collider may sit on a child of the car, so the direct parent is checked as well.
        XCarController car = colInfo.transform.GetComponent<XCarController>();
        if (car == null && colInfo.transform.parent != null)
        {
            car = colInfo.transform.parent.GetComponent<XCarController>();
        }
        if (car != null)
        {
            if (hitCarSndName != null && hitCarSndName.Length > 0 && !car.isAI)
            {
                AudioPlayer.instance.playSound(hitCarSndName);
            }
            if (!beHit)
            {
                beHit = true;
                switch (iType)
                {
                    case ItemType.Obstacle:
                        if (car == RaceScene.instance.playerCar)
                        {
                            GameUI.instance.resetTip(GameUI.TipType.CityBreak, true);
                            GameUI.instance.cityBreakCount++;
                        }
                        // Setting velocity on a kinematic body has no effect, so it is skipped.
                        // The obstacle is thrown with half the relative impact velocity.
                        if (rigid != null && !rigid.isKinematic)
                        {
                            rigid.velocity = colInfo.relativeVelocity * 0.5f;
                        }
                        // The obstacle stays visible for 2 delay units after the impact, then
                        // hides. The empty tween acts only as a 10-unit timer before reset brings
                        // it back.
                        StartCoroutine(DelayInvoke.start(() =>
                        {
                            this.recycle();
                            Go.to(this, 10, new GoTweenConfig()).setOnCompleteHandler((c) =>
                            {
                                this.reset();
                            });
                        }, 2));
                        break;
                }
            }
        }
    }
    void OnTriggerEnter(Collider col)
    {
        // Uses the root rather than the parent, so a trigger on any depth of the car's hierarchy
        // counts.
        XCarController car = col.transform.root.GetComponent<XCarController>();
        if (car != null)
        {
            if (hitCarSndName != null && hitCarSndName.Length > 0 && !car.isAI)
            {
                AudioPlayer.instance.playSound(hitCarSndName);
            }

            if (!beHit)
            {
                beHit = true;
                switch (iType)
                {                  
                    case ItemType.NitroBlue:
                    case ItemType.NitroYellow:
                        car.addNitro(nitroVolume,iType);
                        recycle();
                       
                        // The tween animates nothing; its completion brings the pickup back after
                        // 2 units.
                        Go.to(this, 2, new GoTweenConfig()).setOnCompleteHandler((c) =>
                        {
                            this.reset();
                        });
                        break;
                    case ItemType.EndFlag:
                        // Cleared at once so the flag fires on every pass, not just the first.
                        beHit = false;
                       
                        // Only the player outside Elimination matches drives the banner; AI cars
                        // and Elimination matches just count the lap.
                        if(!car.isAI && XGlobal.instance.curCfgMatch.type != XGameConfigs.MatchType.Elimination)
                        {
                            int curLap = car.getCurLap();
                            car.updateLap(1);
                            int curLapAfter = car.getCurLap();
                            // Comparing the lap before and after updateLap tells which crossing
                            // this was. For example, curLap 0 becoming 1 is the second crossing.
                            if(curLapAfter == 0)//完成第一圈
                            {
                                StartCoroutine(DelayInvoke.start(() => { 
                                    trans.Find("display").gameObject.SetActive(true);
                                    // In a 2-lap match the banner reads LAP2 after the first lap;
                                    // otherwise FINISH is shown directly.
                                    if(XGlobal.instance.curCfgMatch.lap == 2)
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
                            else if (curLapAfter == 1 && curLap == 0)//完成第二圈
                            {
                                StartCoroutine(DelayInvoke.start(() => {
                                    trans.Find("display").gameObject.SetActive(true);
                                    trans.Find("display/LAP2").gameObject.SetActive(false);
                                    trans.Find("display/FINISH").gameObject.SetActive(true);
                                }, 15));
                            }
                            else if(curLapAfter>1)
                            {
                                // Once past the final crossing, the banner is hidden after 5
                                // units.
                                StartCoroutine(DelayInvoke.start(() => {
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
    /// <summary>
    /// Undoes recycle and any physics from a hit, then re-arms beHit so the item can trigger again.
    /// </summary>
    protected void reset()
    {
        beHit = false;
        trans.localScale = originScale;
        trans.eulerAngles = originAngle;
        trans.position = originPos;
        if (rigid != null)
        {
            rigid.useGravity = useGravity;
            if (!rigid.isKinematic)
            {
                rigid.velocity = Vector3.zero;
                rigid.angularVelocity = Vector3.zero;
            }
        }

        if (iCollider != null)
        {
            iCollider.enabled = true;
        }
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Only deactivates the object; reset is what reactivates it.
    /// </summary>
    protected void recycle()
    {
        gameObject.SetActive(false);
    }

    void updateState()
    {

    }
}
