/*
 * Shows a sequence of page objects one at a time, fading each in and out with the UITweener on
 * this object, and after the last page leaves it sends NotifyNextBootScene up the hierarchy. Start
 * activates page 0 and plays the tween forward. The tween's finish callback, the Update timer and
 * the state field then move each page through entering, a timed display and leaving. Clicked can
 * cut the display time short.
 */
using UnityEngine;

public class BumperPanel : MonoBehaviour
{
    public GameObject[] Pages;
    public float DisplayDuration = 2F;


    private int currentPageIndex = -1;
    private UITweener tween;
    private BumperState state;
    private float currentTime = 0F;
    private bool forceSkip = false;


    private enum BumperState
    {
        Entering = 0,
        Advancing = 1,
        Finishing = 2,
        Displaying = 3
    }

    void Start()
    {
        tween = GetComponent<UITweener>();
        if (tween != null)
        {
            tween.onFinished.Add(new EventDelegate(TransitionFinished));
        }

        MakeNextBumperAppear();
    }

    void OnDestroy()
    {
        if (tween != null)
        {
            tween.onFinished.Clear();
        }
    }

    void Update()
    {
        if (state == BumperState.Displaying)
        {
            currentTime += Time.deltaTime;
            if (forceSkip || currentTime >= DisplayDuration)
            {
                // With 3 pages, index 2 is the last one, so the reverse tween ends in Finishing
                // rather than Advancing.
                bool isLastPage = currentPageIndex >= Pages.Length - 1;
                forceSkip = false;
                state = isLastPage ? BumperState.Finishing : BumperState.Advancing;
                tween.Play(false);
            }
        }
        else
        {
            // Cleared outside Displaying, so every page gets the full DisplayDuration counted from
            // the end of its entry tween.
            currentTime = 0F;
        }
    }

    void Clicked()
    {
        // let the player skip as soon as the current page is showing
        if (state == BumperState.Displaying)
        {
            forceSkip = true;
        }
    }

    private void MakeNextBumperAppear()
    {
        SetNextPage();
        state = BumperState.Entering;
        if (tween != null) tween.Play(true);
    }

    private void SetNextPage()
    {
        currentPageIndex++;
        for (int i = 0; i < Pages.Length; i++)
        {
            Pages[i].SetActive(i == currentPageIndex);
        }
    }

    /// <summary>
    /// One callback serves both forward and reverse plays; the state set just before each Play
    /// tells them apart, and Displaying ignores it.
    /// </summary>
    private void TransitionFinished()
    {
        if (state == BumperState.Entering)
        {
            state = BumperState.Displaying;
        }
        else if (state == BumperState.Advancing)
        {
            MakeNextBumperAppear();
        }
        else if (state == BumperState.Finishing)
        {
            Invoke("LaunchNextScene", 0.066f);
        }
    }

    protected void LaunchNextScene()
    {
        SendMessageUpwards("NotifyNextBootScene");
    }
}
