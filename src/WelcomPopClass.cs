/*
 * Controls the welcome popup that shows offline earnings. It fades in on Awake. Each close button
 * plays a sound and calls Remove, which destroys the close buttons' Button components and fades
 * the popup out. The Extension button opens the battle shop tab.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class WelcomPopClass : MonoBehaviour {

    public Text num;
    public Text ContinueTime_num;
    public Button Extension;

    public List<Button> close;

    private PopupFade popupFade;
    // Use this for initialization
    void Awake()
    {
        popupFade = new PopupFade(gameObject);
        StartCoroutine(popupFade.FadeIn());
    }
    public void Remove()
    {
        foreach (Button c in close)
        {
            // Destroys the Button components, not their objects, so a second tap cannot start
            // another fade-out.
            Destroy(c);
        }
        StartCoroutine(popupFade.FadeOut());
    }

    // Use this for initialization
    void Start()
    {
        foreach (Button c in close)
        {
            c.onClick.AddListener(() =>
            {
                Sound.PlaySe("Enter");
                Remove();
            });
        }

        Extension.onClick.AddListener(() =>
        {
            Sound.PlaySe("Enter");
            BaseSceneManager.ChangeState(BaseSceneManager.SHOP_STATE.S_BATTLE);
        });
    }


}
