/*
 * Plays the opening story, then hands off to the first tutorial step. Over 12 seconds Update fades
 * the image in and scrolls the story text up into place. A tap on this object jumps straight to
 * the finished state. Once the story is finished, the start button appears; pressing it removes
 * the story, sets the tutorial to T1, switches to the farm and shows the first tutorial page after
 * half a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryManager : MonoBehaviour {

    [SerializeField] RectTransform story;
    [SerializeField] Image image;
    [SerializeField] Button start;

    float timer = 0;
    /// <summary>
    /// Once true, Update stops animating; set by the 12 second timeout or by Skip.
    /// </summary>
    bool isFin = false;
    // Use this for initialization
    void Start() {
        Sound.PlayBgm("boss_battle");
        GetComponent<Button>().onClick.AddListener(() => {
            Debug.Log("skip");
            Skip();
        });
        start.onClick.AddListener(() => {
            Sound.PlaySe("Enter");
            Debug.Log("start");
            // Destroy takes effect at the end of the frame, so the tutorial setup below still
            // runs.
            Destroy(this.gameObject);
            SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state = TutorialState.State.T1;
            BaseSceneManager.ChangeState(BaseSceneManager.STATE.FARM);
            SingletonMonoBehaviour<TutorialManager>.Instance.OnTutorial(SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.state, 0.5f);
        });
        start.gameObject.SetActive(false);
    }

    void Update()
    {
        if (isFin)
        {
            return;
        }
        timer += Time.deltaTime;
        // Alpha and offset both follow timer/12: at 6 seconds alpha is 0.5 and the text sits at y
        // = -320, reaching 1 and 0 at 12 seconds.
        image.color = new Color(1, 1, 1, timer / 12.0f);
        story.anchoredPosition = new Vector2(0, -640 + (timer / 12.0f) * 640);
        if (timer > 12)
        {
            timer = 0;
            isFin = true;
            start.gameObject.SetActive(true);
        }
    }

    public void Skip()
    {
        isFin = true;
        // Puts the view in the same final layout the timer reaches at 12 seconds.
        image.color = new Color(1, 1, 1, 1);
        story.anchoredPosition = Vector2.zero;
        start.gameObject.SetActive(true);
    }
    public void SkipTutorial()
    {
        // Marks every tutorial flag done so the tutorial is skipped, not just this story.
        SingletonMonoBehaviour<GameManager>.Instance.tutorial_state.EndTutorial();
        Destroy(this.gameObject);
    }

}
