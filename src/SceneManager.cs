/*
 * Recomputes on each call whether the footer banner shows, from tutorial progress and the current
 * screen; the icon banner is always hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManager : BaseSceneManager
{
    protected override void UpdateAdDisplay()
    {
        bool adFlag = true;
        TutorialState ts = GameManager.Instance.tutorial_state;

        if (!ts.isEnd())
        {
            // While the tutorial is unfinished, the footer stays hidden when isPrevMiddle holds,
            // and on each screen whose own step, T8 to T12, is not yet done.
            if (ts.isPrevMiddle() ||
                (state == STATE.BATTLE && !ts.isT8) ||
                (state == STATE.REINFORCE && !ts.isT9) ||
                (state == STATE.RAID && !ts.isT10) ||
                (state == STATE.SHOP && s_state == SHOP_STATE.S_BATTLE && !ts.isT11) ||
                (state == STATE.SHOP && s_state == SHOP_STATE.S_RAID && !ts.isT12))
            {
                adFlag = false;
            }
        }

        // The initial other screen and the title screen hide the footer whatever the tutorial
        // state.
        if (state == STATE.OTHER && o_state == OTHER_STATE.O_INIT)
        {
            adFlag = false;
        }

        if (state == STATE.TITLE)
        {
            adFlag = false;
        }

        IMobileSdkAdsUnityPlugin.setVisibility(bannerFootId, adFlag);
        IMobileSdkAdsUnityPlugin.setVisibility(bannerIconId, false);
        // バナー広告の表示切替
    }
}
