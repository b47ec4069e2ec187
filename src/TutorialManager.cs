/*
 * Drives the tutorial across scenes as a singleton that survives scene loads. OnTutorial shows the
 * page for a step after a delay, with a wall blocking input during the wait. A tap on the page
 * runs ButtonProce. For T1 to T6 it points an arrow at a target, dims the rest with the black
 * masks and hooks the target's click so the tap moves GameManager.tutorial_state to the next step.
 * T7 moves the tutorial to MIDDLE. From then on Update opens hint pages when the player enters
 * certain screens, ButtonProce sets their flags, and CheckEnd marks the tutorial END and destroys
 * this object once all five flags are set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UniRx;
using System.Collections.Generic;

public class TutorialManager : SingletonMonoBehaviour<TutorialManager>
{
    [SerializeField] Image navi;
    [SerializeField] GameObject arrow;
    /// <summary>
    /// The current arrow, which many steps destroy before a new one is created.
    /// </summary>
    GameObject disp_arrow = null;
    /// <summary>
    /// Dimming masks picked by index in SetBlack; indices passed there must be in range of this
    /// array.
    /// </summary>
    [SerializeField] Image[] black;
    [SerializeField] GameObject wall;
    [SerializeField] Vector2 initTargetVec;

    /// <summary>
    /// Set when Update queues a MIDDLE hint page and cleared when OnNavi shows it, so the same hint
    /// is not queued again on the frames in between.
    /// </summary>
    bool isOn = false;

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);

        navi.GetComponent<Button>().OnClickAsObservable()
            .Subscribe(_ =>
            {
                ButtonProce();
            });

        navi.gameObject.SetActive(false);
        SetBlack(false, null);
        wall.SetActive(false);
    }

    public void OnTutorial(TutorialState.State s, float t = 0f)
    {
        StartCoroutine(OnNavi(t));
        // The sprite name uses the enum's number, so T1 loads tuto_1 and T12 loads tuto_12.
        navi.sprite = Resources.Load<Sprite>("Sprites/Tutorial/tuto_" + (int)s);
        if ( s == TutorialState.State.T1)
        {
            StartCoroutine(SetTutorialFarmTarget());
        }
    }

    IEnumerator SetTutorialFarmTarget()
    {
        PinchScalingManager psm;
        // Polls once per frame until a PinchScalingManager exists in the scene, then gives it the
        // start target.
        while ((psm = FindObjectOfType<PinchScalingManager>()) == null)
        {
            yield return null;
        }

        psm.InitTargetVec = initTargetVec;
    }

    IEnumerator OnNavi( float t)
    {
        // The wall blocks input for the delay, and the page appears only when the wall comes down.
        wall.SetActive(true);
        yield return new WaitForSeconds(t);
        navi.gameObject.SetActive(true);
        wall.SetActive(false);
        isOn = false;
    }

    void Update()
    {
        // No new hint is queued while a page is on screen or one is waiting to appear.
        if( navi.gameObject.activeSelf)
        {
            return;
        }
        if( isOn)
        {
            return;
        }


        if( SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state != TutorialState.State.MIDDLE)
        {
            return;
        }
        // Only one hint is queued per frame, tried in this order; a hint's flag is set in
        // ButtonProce when its page is tapped, so it is not offered again.
        if (SingletonMonoBehaviour<BaseSceneManager>.Instance.state == BaseSceneManager.STATE.REINFORCE
            && !SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.isT9)
        {
            isOn = true;
            OnTutorial(TutorialState.State.T9, 0.5f);
        }
        else if (SingletonMonoBehaviour<BaseSceneManager>.Instance.state == BaseSceneManager.STATE.RAID
            && !SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.isT10)
        {
            isOn = true;
            OnTutorial(TutorialState.State.T10, 0.5f);
        }
        else if (SingletonMonoBehaviour<BaseSceneManager>.Instance.state == BaseSceneManager.STATE.SHOP
            && SingletonMonoBehaviour<BaseSceneManager>.Instance.s_state == BaseSceneManager.SHOP_STATE.S_BATTLE
            && !SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.isT11)
        {
            isOn = true;
            OnTutorial(TutorialState.State.T11, 0.5f);
        }
        else if (SingletonMonoBehaviour<BaseSceneManager>.Instance.state == BaseSceneManager.STATE.SHOP
            && SingletonMonoBehaviour<BaseSceneManager>.Instance.s_state == BaseSceneManager.SHOP_STATE.S_RAID
            && !SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.isT12)
        {
            isOn = true;
            OnTutorial(TutorialState.State.T12, 0.5f);
        }
    }

    public void ButtonProce()
    {
        // The page is hidden first; each case then prepares the step that matches the current
        // state.
        navi.gameObject.SetActive(false);
        switch (SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state)
        {
            case TutorialState.State.T1:
                StartCoroutine(Step1Proce());
                return;
            case TutorialState.State.T2:

                GameObject sisetsu = GameObject.Find("SISETSU");
                // Listeners are added each time this case runs; the state check inside makes old
                // listeners do nothing after the step has moved on.
                if (disp_arrow)
                {
                    Destroy(disp_arrow);
                }
                SetDispArrow(sisetsu.transform);
                // SetBlack(true, {7, 8, 9, 10, 11}) shows every mask except those five indices.
                SetBlack(true, new int[] { 7, 8, 9, 10, 11 });

                sisetsu.GetComponent<Button>().onClick.AddListener(() =>
                {
                    if (SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state != TutorialState.State.T2)
                    {
                        return;
                    }
                    SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state = TutorialState.State.T3;
                    SingletonMonoBehaviour<TutorialManager>.Instance.OnTutorial(TutorialState.State.T3, 0.5f);
                    Destroy(disp_arrow);

                });
                return;
            case TutorialState.State.T3:

                GameObject levelBuy = GameObject.Find("LevelBuy");
                SetDispArrow(levelBuy.transform);
                SetBlack(true, new int[] { 11 });

                // Each buy button on the shop boards moves the tutorial to T4 once the level-buy
                // button is tapped; the state checks make extra or later taps do nothing.
                levelBuy.GetComponent<Button>().onClick.AddListener(() =>
                {
                    if (SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state != TutorialState.State.T3)
                    {
                        return;
                    }
                    Destroy(disp_arrow);
                    // Boards are looked up when the level-buy tap happens, so only boards that
                    // exist at that moment get the listener.
                    ShopFarmBoardClass[] board = FindObjectsOfType<ShopFarmBoardClass>();
                    foreach (ShopFarmBoardClass b in board)
                    {
                        b.buy.onClick.AddListener(() =>
                        {
                            if (SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state != TutorialState.State.T3)
                            {
                                return;
                            }
                            SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state = TutorialState.State.T4;
                            OnTutorial(TutorialState.State.T4, 0.5f);
                        });
                    }
                });
                return;
            case TutorialState.State.T4:

                GameObject farm = GameObject.Find("tab_farm");
                if (disp_arrow)
                {
                    Destroy(disp_arrow);
                }
                SetDispArrow(farm.transform);
                SetBlack(true, new int[] { 1, 11 });

                farm.GetComponent<Button>().onClick.AddListener(() =>
                {
                    if (SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state != TutorialState.State.T4)
                    {
                        return;
                    }
                    Destroy(disp_arrow);
                    SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state = TutorialState.State.T5;
                    OnTutorial(TutorialState.State.T5, 0.5f);
                    SetBlack(true, new int[] { 7, 8, 9, 10 });
                });
                return;
            case TutorialState.State.T5:

                PresentClass[] presents = FindObjectsOfType<PresentClass>();

                SetBlack(true, new int[] { 7, 8, 9, 10 });

                foreach (var p in presents)
                {
                    // Any present can finish the step; TouchStepT5 moves the state on at once, so
                    // only the first tap passes the T5 check.
                    p.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        if (SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state != TutorialState.State.T5)
                        {
                            return;
                        }
                        StartCoroutine(TouchStepT5());
                    });
                }

                return;
            case TutorialState.State.T6:
                GameObject battle = GameObject.Find("tab_battle");
                if (disp_arrow)
                {
                    Destroy(disp_arrow);
                }
                SetDispArrow(battle.transform);
                SetBlack(true, new int[] { 2, 7, 8, 9, 10 });

                battle.GetComponent<Button>().onClick.AddListener(() =>
                {
                    if (SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state != TutorialState.State.T6)
                    {
                        return;
                    }
                    Destroy(disp_arrow);
                    SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state = TutorialState.State.T7;
                    OnTutorial(TutorialState.State.T7, 0.5f);
                    SetBlack(false, null);
                });
                return;

            case TutorialState.State.T7:
                SetBlack(false, null);
                // The last linear step puts the tutorial into MIDDLE, where Update takes over.
                SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state = TutorialState.State.MIDDLE;
                return;

            case TutorialState.State.MIDDLE:
                // Only the first matching screen gets its flag set on this tap, checked in the
                // same order as Update plus the battle screen for isT8.
                if (SingletonMonoBehaviour<BaseSceneManager>.Instance.state == BaseSceneManager.STATE.BATTLE
                    && !SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.isT8)
                {
                    SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.isT8 = true;
                    CheckEnd();
                }
                else if (SingletonMonoBehaviour<BaseSceneManager>.Instance.state == BaseSceneManager.STATE.REINFORCE
                    && !SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.isT9)
                {
                    SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.isT9 = true;
                    CheckEnd();
                }
                else if (SingletonMonoBehaviour<BaseSceneManager>.Instance.state == BaseSceneManager.STATE.RAID
                    && !SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.isT10)
                {
                    SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.isT10 = true;
                    CheckEnd();
                }
                else if (SingletonMonoBehaviour<BaseSceneManager>.Instance.state == BaseSceneManager.STATE.SHOP
                    && SingletonMonoBehaviour<BaseSceneManager>.Instance.s_state == BaseSceneManager.SHOP_STATE.S_BATTLE
                    && !SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.isT11)
                {
                    SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.isT11 = true;
                    CheckEnd();
                }
                else if (SingletonMonoBehaviour<BaseSceneManager>.Instance.state == BaseSceneManager.STATE.SHOP
                    && SingletonMonoBehaviour<BaseSceneManager>.Instance.s_state == BaseSceneManager.SHOP_STATE.S_RAID
                    && !SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.isT12)
                {
                    SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.isT12 = true;
                    CheckEnd();
                }
                
                return;

            default:
                return;
        }
    }

    void CheckEnd()
    {
      var tuto  = SingletonMonoBehaviour<GameManager>.Instance.tutorial_state;
        // The state must still be MIDDLE and all five flags must be set before the tutorial ends.
        if ( tuto.state == TutorialState.State.MIDDLE
            && tuto.isT8 && tuto.isT9 && tuto.isT10 && tuto.isT11 && tuto.isT12)
        {
            SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state = TutorialState.State.END;
            Destroy(this.gameObject);
        }
    }


    /// <summary>
    /// Coroutine that ends only once isT8 is set, so a caller can wait for it.
    /// </summary>
    public IEnumerator buttonReceiveT8()
    {
        while (!SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.isT8)
        {
            yield return 0;
        }
    }

    IEnumerator Step1Proce()
    {
        navi.gameObject.SetActive(false);

        GameObject go;
        // Polls once per frame until MapItem exists, because the farm may not be loaded yet when
        // T1 starts.
        while ((go = GameObject.Find("MapItem")) == null)
        {
            yield return null;
        }
        Debug.Log("mitukatta");
        if (disp_arrow)
        {
            Destroy(disp_arrow);
        }
        disp_arrow = GlobalSpace.CreateObject(arrow, go.transform);
        // The arrow sits 50 units above the target's anchor.
        disp_arrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 50);
        SetBlack(true, new int[] { 7, 8, 9, 10 });

        go.GetComponent<Button>().onClick.AddListener(() =>
        {
            Debug.Log("aaa1");
            if (SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state != TutorialState.State.T1)
            {
                return;
            }
            Debug.Log("aaa2");

            StartCoroutine(TouchStepT1());
        });

    }

    IEnumerator TouchStepT1()
    {
        Destroy(disp_arrow);
        // The state moves to T2 before the 2.5 second wait, so repeated MapItem taps fail the T1
        // check.
        SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state = TutorialState.State.T2;
        yield return new WaitForSeconds(2.5f);
        OnTutorial(TutorialState.State.T2, 0.0f);
        SetBlack(true, new int[] { 7, 8, 9, 10, 11 });

    }

    IEnumerator TouchStepT5()
    {
        // The state moves to T6 at once, so taps on other presents fail the T5 check while the
        // 3.5 second wait runs.
        SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state = TutorialState.State.T6;
        yield return new WaitForSeconds(3.5f);
        OnTutorial(TutorialState.State.T6, 0.0f);
    }

    public void SetBlack(bool flg, int[] open)
    {
        foreach (var b in black)
        {
            // All masks are first set to flg; the indices in open are then turned off, so with flg
            // false the list changes nothing.
            b.gameObject.SetActive(flg);
        }

        if (open == null)
        {
            return;
        }
        foreach (var o in open)
        {
            black[o].gameObject.SetActive(false);
        }
    }

    public void SetDispArrow(Transform trans)
    {
        // The arrow is created under the target to get its position, then moved under this object.
        // SetParent keeps its world position by default, so it stays over the target but is kept
        // and destroyed with the tutorial.
        disp_arrow = GlobalSpace.CreateObject(arrow, trans);
        disp_arrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 50);
        disp_arrow.transform.SetParent(this.transform);
    }
}
