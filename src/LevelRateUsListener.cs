/*
 * Handles the buttons of the rate-us popups shown around level completion, plus a more-games
 * popup. RateUsConfirmationListener asks first: Yes swaps it for the LevelRateUs prefab, and No
 * records the rated flag and returns to level completion. LevelRateUsListener and RateUsContoller
 * pick their action from the clicked GameObject's name. Star buttons fill stars up to the digit at
 * the end of that name, then call RateUs by name after 0.5 s, which opens a store page. Most paths
 * destroy the RateUs-tagged object, restore audio as UserPrefs allow, and move GameManager to
 * LEVELCOMPLETE.
 */
using UnityEngine;
using UnityEngine.UI;

#region Level Completion Rate Us Pop Up LISTENER
/// <summary>
/// Level rate us listener.
/// </summary>
public class LevelRateUsListener : MonoBehaviour
{
    /// <summary>
    /// Found by tag in Start and used only by the star-button branch, which toggles its ImageN
    /// children.
    /// </summary>
    private GameObject starsPanel;

    private void Start()
    {
        starsPanel = GameObject.FindWithTag("StarsPanel");
        // Every button instance pauses the game in Start through the Manager-tagged PauseResume,
        // which must exist here. Only the Never instance enables the sub-menu background, so it
        // happens once per popup.
        if (gameObject.name.Equals("btn_Never"))
        {
            SingeltonBase<SubMenuManager>.Instance.EnableBackground();
        }

        GameObject.FindWithTag("Manager").GetComponent<PauseResume>().pauseGame();
    }

    public void BtnOnClick()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
        // The branch depends on this GameObject's name. Any name other than the four fixed ones is
        // treated as a star button.
        if (name.Equals("btn_Never"))
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("RateUS:Never");
            // Never and Later differ only in that Never persists isRatesUS. Both restore sound and
            // music only where the prefs enable them, then move to LEVELCOMPLETE.
            Destroy(GameObject.FindWithTag("RateUs"));

            UserPrefs.isRatesUS = true;
            UserPrefs.Save();
            if (UserPrefs.isSound)
            {
                SingeltonBase<SoundManager>.Instance.UnMuteSound();
            }

            if (UserPrefs.isMusic)
            {
                SingeltonBase<SoundManager>.Instance.UnMuteMusic();
            }

            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.LEVELCOMPLETIONSOUND, GameManager.GameState.LEVELCOMPLETE);
        }
        else if (name.Equals("btn_Later"))
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("RateUS:Later");
            Destroy(GameObject.FindWithTag("RateUs"));
            if (UserPrefs.isSound)
            {
                SingeltonBase<SoundManager>.Instance.UnMuteSound();
            }

            if (UserPrefs.isMusic)
            {
                SingeltonBase<SoundManager>.Instance.UnMuteMusic();
            }

            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.LEVELCOMPLETIONSOUND, GameManager.GameState.LEVELCOMPLETE);
        }
        else if (name.Equals("btn_Cancel"))
        {
            // Cancel neither sets isRatesUS nor unmutes anything before moving to LEVELCOMPLETE.
            SingeltonBase<GAManager>.Instance.LogDesignEvent("RateUS:Cancel");
            Destroy(GameObject.FindWithTag("RateUs"));
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.LEVELCOMPLETIONSOUND, GameManager.GameState.LEVELCOMPLETE);
        }
        else if (name.Equals("btn_Review"))
        {
            // Invoke finds RateUs by its string name, so renaming that method stops this call
            // without an error. The flag is saved now, before the delayed call runs.
            Invoke("RateUs", 0.5f);
            UserPrefs.isRatesUS = true;
            UserPrefs.Save();
        }
        else
        {
            // The last character of the name is read as a digit: for "Star4" this gives 4, so
            // Image1 to Image4 are switched on. char.GetNumericValue returns -1 for a non-digit,
            // so the loop then does not run.
            int starCount = (int)char.GetNumericValue(name[name.Length - 1]);
            for (int i = 1; i <= starCount; i++)
            {
                string star = "Image" + i;
                // Each ImageN child up to starCount must exist under starsPanel and carry a
                // Toggle.
                starsPanel.transform.FindChild(star).gameObject.GetComponent<Toggle>().isOn = true;
            }

            Invoke("RateUs", 0.5f);

            UserPrefs.isRatesUS = true;
            UserPrefs.Save();
        }
    }

    /// <summary>
    /// Runs 0.5 s after a review or star click. The store link is chosen by
    /// UserPrefs.isAmazonBuild, and audio is restored before the state changes to LEVELCOMPLETE.
    /// </summary>
    private void RateUs()
    {
        SingeltonBase<GAManager>.Instance.LogDesignEvent("RateUS:Rate");
        if (UserPrefs.isAmazonBuild)
        {
            Application.OpenURL("amzn://apps/android?p=com.bralaria.robot.crocodileattack");
        }
        else
        {
            Application.OpenURL("market://details?id=com.bralaria.robot.crocodileattack");
        }

        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.UnMuteSound();
        }

        if (UserPrefs.isMusic)
        {
            SingeltonBase<SoundManager>.Instance.UnMuteMusic();
        }

        // The flag is set again here without a Save; both callers have already saved it.
        UserPrefs.isRatesUS = true;
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.LEVELCOMPLETIONSOUND, GameManager.GameState.LEVELCOMPLETE);
        Destroy(GameObject.FindWithTag("RateUs"));
    }

    private void sendRateUsCall()
    {
        Debug.Log("sendRateUsCall");
        Application.OpenURL("market://details?id=com.bralaria.robot.crocodileattack");
    }
}
#endregion Level Completion Rate Us Pop Up LISTENER

#region MORE GAMES LISTENER
/// <summary>
/// Yes opens a store listing chosen by isAmazonBuild, then closes the Popup-tagged object; No only
/// closes it.
/// </summary>
public class MoreGamesListener : MonoBehaviour
{
    private void Start()
    {
    }

    public void Button_Yes()
    {
        if (UserPrefs.isAmazonBuild)
        {
            Application.OpenURL("amzn://apps/android?s=com.brilaro");
        }
        else
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Brilaro%2C%20Inc.%20(Ticker%3A%20RENREDOR)");
        }
        Destroy(GameObject.FindWithTag("Popup"));
    }

    public void Button_No()
    {
        Destroy(GameObject.FindWithTag("Popup"));
    }

}
#endregion MORE GAMES LISTENER

#region Rate Us PopUp LISTENER
public class RateUsConfirmationListener : MonoBehaviour
{
    // to add the pop up that asks user if he enjoyed the game
    private void Awake()
    {
        if (UserPrefs.isMusic)
        {
            SingeltonBase<SoundManager>.Instance.MuteMusic();
        }
        if (GameObject.FindWithTag("Manager"))
        {
            GameObject.FindWithTag("Manager").GetComponent<PauseResume>().pauseGame();
        }
    }

    public void onBtnYes()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
        #region GA_Code
        SingeltonBase<GAManager>.Instance.LogDesignEvent("RateUs:Enjoying_Yes");
        #endregion GA_Code
        // This popup is replaced by the LevelRateUs prefab loaded from Resources; that prefab's
        // button listeners pause the game again in their Start.
        Instantiate(Resources.Load("uGUIMenus/LevelRateUs"));
        Destroy(gameObject);
    }

    public void onBtnNo()
    {
        // No persists the rated flag and restores audio, like Never in LevelRateUsListener.
        UserPrefs.isRatesUS = true;
        UserPrefs.Save();
        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.UnMuteSound();
        }
        if (UserPrefs.isMusic)
        {
            SingeltonBase<SoundManager>.Instance.UnMuteMusic();
        }
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
        // Only a previous state of GAMEPLAY or CAMERAROTATION leads to LEVELCOMPLETE. From any
        // other state, nothing beyond the click sound is requested.
        if (SingeltonBase<GameManager>.Instance.GetPreviousGameState() == GameManager.GameState.GAMEPLAY)
        {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.LEVELCOMPLETIONSOUND, GameManager.GameState.LEVELCOMPLETE);
        }
        else if (SingeltonBase<GameManager>.Instance.GetPreviousGameState() == GameManager.GameState.CAMERAROTATION)
        {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.LEVELCOMPLETIONSOUND, GameManager.GameState.LEVELCOMPLETE);
        }
        #region GA_Code
        SingeltonBase<GAManager>.Instance.LogDesignEvent("RateUs:Enjoying_No");
        #endregion GA_Code
        Destroy(gameObject);
    }
}
#endregion Rate Us PopUp LISTENER

#region Level Complete RATEUS
/// <summary>
/// rate us = star selection
/// </summary>
public class RateUsContoller : MonoBehaviour
{
    /// <summary>
    /// Both panels are found by GameObject name in Start, so BtnOnClick needs Start to have run.
    /// </summary>
    private GameObject filledStarsPanel;
    private GameObject emptyStarsPanel;
    private void Start()
    {
        filledStarsPanel = GameObject.Find("FilledStars");
        emptyStarsPanel = GameObject.Find("EmptyStars");
    }

    public void BtnOnClick()
    {
        // Same digit parse as LevelRateUsListener. For 3, Image1 to Image3 are shown under
        // FilledStars and hidden under EmptyStars, so the filled stars replace the empty ones.
        int starCount = (int)char.GetNumericValue(name[name.Length - 1]);
        for (int i = 1; i <= starCount; i++)
        {
            string star = "Image" + i;
            filledStarsPanel.transform.FindChild(star).gameObject.SetActive(true);
        }
        for (int i = 1; i <= starCount; i++)
        {
            string star = "Image" + i;
            emptyStarsPanel.transform.FindChild(star).gameObject.SetActive(false);
        }

        Invoke("RateUs", 0.5f);
    }

    private void RateUs()
    {
        SingeltonBase<GAManager>.Instance.LogDesignEvent("RateUS:Rate");
        if (UserPrefs.isAmazonBuild)
        {
            Application.OpenURL("amzn://apps/android?p=com.bralaria.robot.crocodileattack");
        }
        else
        {
            Application.OpenURL("market://details?id=com.bralaria.robot.crocodileattack");
        }

        UserPrefs.isRatesUS = true;
        UserPrefs.Save();
        Destroy(GameObject.FindWithTag("RateUs"));

        // Unlike LevelRateUsListener.RateUs, this asks for BUTTONCLICKSOUND with LEVELCOMPLETE and
        // leaves mute state untouched.
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND,GameManager.GameState.LEVELCOMPLETE);
    }

    private void sendRateUsCall()
    {
        Debug.Log("sendRateUsCall");
        Application.OpenURL("market://details?id=com.bralaria.robot.crocodileattack");
    }
}

#endregion Level Complete RATEUS
