/*
 * Runs the title screen: on Start it returns the player to the tutorial step they left off at, if
 * any, and taps go to the farm. ReturnApp works out offline earnings from the time since
 * GameManager.EndTime, capped by continue_minutes, and then shows the welcome popup and, when
 * allowed, the review popup. The rest are handlers for debug buttons, shown only in debug builds:
 * reset the saved version and quit, or double money, stones or raid points. ShowResult briefly
 * replaces a label's text and then puts it back.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class TitleManager : MonoBehaviour {

    public GameObject welcome;
    public GameObject review;

    // Use this for initialization
    void Start() {

        // Only states before MIDDLE need resuming; later states are handled by
        // TutorialManager.Update.
        if (SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state < TutorialState.State.MIDDLE)
        {
            switch (SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state)
            {
                case TutorialState.State.T1:
                case TutorialState.State.T5:
                case TutorialState.State.T2:
                case TutorialState.State.T6:
                    BaseSceneManager.ChangeState(BaseSceneManager.STATE.FARM);
                    SingletonMonoBehaviour<TutorialManager>.Instance.OnTutorial(SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state, 2f);
                    break;
                case TutorialState.State.T3:
                    // Resuming at T3 sets the farm level back to 0 before the farm shop opens.
                    SingletonMonoBehaviour<GameManager>.Instance.p_state.FarmLevel = 0;
                    SingletonMonoBehaviour<BaseSceneManager>.Instance.s_state = BaseSceneManager.SHOP_STATE.S_FARM;
                    BaseSceneManager.ChangeState(BaseSceneManager.STATE.SHOP);
                    SingletonMonoBehaviour<TutorialManager>.Instance.OnTutorial(SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state, 0.5f);
                    break;
                case TutorialState.State.T4:
                    SingletonMonoBehaviour<BaseSceneManager>.Instance.s_state = BaseSceneManager.SHOP_STATE.S_FARM;
                    BaseSceneManager.ChangeState(BaseSceneManager.STATE.SHOP);
                    SingletonMonoBehaviour<TutorialManager>.Instance.OnTutorial(SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state, 0.5f);
                    break;
                case TutorialState.State.T7:
                    BaseSceneManager.ChangeState(BaseSceneManager.STATE.BATTLE);
                    SingletonMonoBehaviour<TutorialManager>.Instance.OnTutorial(SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state, 0.5f);
                    break;
                default:
                    break;
            }
        }
        GetComponent<Button>().onClick.AddListener(() =>
        {
            Sound.PlaySe("Enter");
            BaseSceneManager.ChangeState(BaseSceneManager.STATE.FARM);
        });

        Sound.PlayBgm("farm");

        
        foreach (GameObject go in debugBtns)
        {
            // Debug buttons are shown only when Debug.isDebugBuild is true and hidden otherwise.
            go.SetActive(Debug.isDebugBuild);
        }
    }

    [SerializeField] List<GameObject> debugBtns;

    public void ReturnApp()
    {
        // Seconds between now and the last saved exit time.
        float offtime = (float)DateTime.Now.Subtract(SingletonMonoBehaviour<GameManager>.Instance.EndTime).TotalSeconds;
        Debug.Log("前回退避時から" + (int)offtime + "秒経過");

        // A negative gap, where the clock is earlier than the saved exit time, gives no earnings
        // and no popups.
        if( offtime < 0 ) { return; }

        // Caps the gap at continue_minutes * 60; with 30 minutes and 3600 seconds away, offtime
        // becomes 1800.
        offtime = Math.Min(SingletonMonoBehaviour<GameManager>.Instance.p_state.continue_minutes * 60, offtime);

        BigInt earn_money = new BigInt(SingletonMonoBehaviour<GameManager>.Instance.p_state.attack);
        // Earnings are attack times the capped seconds, so an attack of 5 over 1800 seconds gives
        // 9000.
        earn_money.Mul(offtime);
        PopUpProce(earn_money);

        SingletonMonoBehaviour<GameManager>.Instance.AddMoney(earn_money);
    }

    public void PopUpProce( BigInt earn_money)
    {
        CreateWelcomePop(earn_money);
        StartCoroutine(CreateReviewPop());
    }

    void CreateWelcomePop(BigInt earn)
    {
        WelcomPopClass pop;
        // The popup is created under this object's parent and centred.
        pop = GlobalSpace.CreateObject(welcome, transform.parent).GetComponent<WelcomPopClass>();
        pop.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        pop.Extension.onClick.AddListener(() => {
            // This listener only sets the shop tab to battle; WelcomPopClass adds its own listener
            // on the same button to change screens.
            SingletonMonoBehaviour<BaseSceneManager>.Instance.s_state = BaseSceneManager.SHOP_STATE.S_BATTLE;
        });

        pop.num.text = earn.GetStr(false, false);

        int time = SingletonMonoBehaviour<GameManager>.Instance.p_state.continue_minutes;
        // The minute count is followed by the first entry from CsvManager.ReadMessage().
        pop.ContinueTime_num.text = time.ToString() + CsvManager.ReadMessage()[0];

    }

    IEnumerator CreateReviewPop()
    {
        // The review popup is skipped unless p_state.IsPopUpReview returns true.
        if (!SingletonMonoBehaviour<GameManager>.Instance.p_state.IsPopUpReview())
        {
            yield break;
        }
        ReviewPopClass pop;
        pop = GlobalSpace.CreateObject(review, transform.parent).GetComponent<ReviewPopClass>();
        pop.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    public void ResetVersion()
    {
        Sound.PlaySe("Enter");
        // Saves a random value as the app version, then quits after half a second through Stop.
        SingletonMonoBehaviour<StateFileManager>.Instance.SaveAppVersion(UnityEngine.Random.Range(0, int.MaxValue).ToString());
        GameObject.Find("ResetText").GetComponent<Text>().text = "初期化しました！";
        StartCoroutine(Stop());
    }

    IEnumerator Stop()
    {
        yield return new WaitForSeconds(0.5f);
        Application.Quit();
    }

    public void UpMoney()
    {
        Sound.PlaySe("Enter");
        SingletonMonoBehaviour<GameManager>.Instance.p_state.money.Mul(2f);
        StartCoroutine(ShowResult("MoneyText"));
    }

    public void UpStone()
    {
        Sound.PlaySe("Enter");
        SingletonMonoBehaviour<GameManager>.Instance.p_state.Stone += 1000;
        // Adds 1000 before doubling, so 0 stones become 2000 and 500 become 3000.
        SingletonMonoBehaviour<GameManager>.Instance.p_state.Stone *= 2;
        StartCoroutine(ShowResult("StoneText"));
    }

    public void UpPoint()
    {
        Sound.PlaySe("Enter");
        SingletonMonoBehaviour<GameManager>.Instance.p_state.RaidPoint.Mul(2f);
        StartCoroutine(ShowResult("PointText"));
    }

    IEnumerator ShowResult(string str)
    {
        Text tmp = GameObject.Find(str).GetComponent<Text>();
        string init = tmp.text;
        tmp.text = "2倍にしました！";

        yield return new WaitForSeconds(1.0f);
        // The old text is restored only if the label still shows the message, so text set by
        // something else meanwhile is kept.
        if (tmp.text == "2倍にしました！")
        {
            tmp.text = init;
        }
    }
}
