/*
 * Keeps one scene manager alive across scenes and moves between screens by loading the scene named
 * after a STATE value, then telling subscribers of state_change. The shop and other screens keep a
 * sub-state alongside. The concrete subclass decides the ads through UpdateAdDisplay, called after
 * each change and once the tutorial state is known.
 */
using UnityEngine;
using UniRx;

/// <summary>
/// Moves between the screens: each screen is a scene named after its state. Its object stays
/// across scenes.
/// </summary>
public abstract class BaseSceneManager : SingletonMonoBehaviour<BaseSceneManager>
{
    // タブの並び順（RAID_BATTLEはタブ無し）
    public enum STATE { TITLE, FARM, BATTLE, REINFORCE, RAID, SHOP, OTHER, RAID_BATTLE }
    public enum SHOP_STATE { S_FARM, S_BATTLE, S_RAID }
    public enum OTHER_STATE { O_INIT }

    public STATE state;
    public SHOP_STATE s_state;
    public OTHER_STATE o_state;

    public static Subject<STATE> state_change = new Subject<STATE>();

    protected int bannerFootId;
    protected int bannerIconId;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        // バナー広告の登録と表示
        IMobileSdkAdsUnityPlugin.registerAndroid(Constants.BANNER_ANDROID_FOOT_PUBLISHER_ID, Constants.BANNER_ANDROID_FOOT_MEDIA_ID, Constants.BANNER_ANDROID_FOOT_SPOT_ID);
        IMobileSdkAdsUnityPlugin.registerAndroid(Constants.BANNER_ANDROID_ICON_PUBLISHER_ID, Constants.BANNER_ANDROID_ICON_MEDIA_ID, Constants.BANNER_ANDROID_ICON_SPOT_ID);
        // The ids returned for the two banners are kept for the subclass's ad updates.
        bannerFootId = IMobileSdkAdsUnityPlugin.show(Constants.BANNER_ANDROID_FOOT_SPOT_ID);
        bannerIconId = IMobileSdkAdsUnityPlugin.show(Constants.BANNER_ANDROID_ICON_SPOT_ID);
    }

    public STATE GetState()
    {
        return state;
    }

    public static void ChangeState(STATE s)
    {
        Instance.state = s;
        // The scene is looked up by the enum's name, so scenes must be named TITLE, FARM, BATTLE
        // and so on; the load completes in a later frame, so subscribers run before the new scene
        // starts.
        UnityEngine.SceneManagement.SceneManager.LoadScene(s.ToString());
        state_change.OnNext(s);
        Instance.UpdateAdDisplay();
    }

    public static void ChangeState(SHOP_STATE s)
    {
        // The sub-state is set first so the SHOP scene can read it when it loads.
        Instance.s_state = s;
        ChangeState(STATE.SHOP);
    }

    // 初回起動：ストーリー画面から
    public void First()
    {
        state = STATE.OTHER;
        o_state = OTHER_STATE.O_INIT;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Story");
    }

    // 二回目以降の起動：タイトル画面から
    public void Init()
    {
        state = STATE.TITLE;
        UnityEngine.SceneManagement.SceneManager.LoadScene("TITLE");
    }

    /// <summary>
    /// Called once the tutorial state is loaded; a finished tutorial needs no TutorialManager.
    /// </summary>
    public void Tutorial(TutorialState ts)
    {
        if (ts.isEnd())
        {
            Destroy(SingletonMonoBehaviour<TutorialManager>.Instance.gameObject);
        }
        UpdateAdDisplay();
    }

    // ガチャ画面を読み直す（stateはRAIDのまま）
    public void ChangeGacha()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("GACHA");
    }

    protected abstract void UpdateAdDisplay();
}
