/*
 * Menu controller that cross-fades between an intro panel and a credits panel and loads scenes
 * from buttons. CreditsButton and BackButton collect the Image and Text components of the outgoing
 * and incoming panels, zero the incoming alphas and set newState. While state differs from
 * newState, FixedUpdate lowers the outgoing alphas, swaps the active panels once fading out is
 * done, raises the incoming alphas and finally commits state. The fade arrays are filled only by
 * those two buttons; Start sets both states to INTRO, so FixedUpdate does nothing until one of the
 * buttons runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UiScript : MonoBehaviour {

    /// <summary>
    /// newState is only ever set to INTRO or CREDITS here; PLAYERNUMBER appears only in the panel
    /// switches.
    /// </summary>
    enum States
    {
        INTRO,
        PLAYERNUMBER,
        CREDITS
    };

    public GameObject introPanel;
    public GameObject creditsPanel;
    public GameObject playerNumber;

    /// <summary>
    /// Duration of each half of the transition, in seconds. Alpha changes by
    /// fixedDeltaTime/fadeTime per step; for example, 0.5 with a 0.02 step gives 0.04 per step, or
    /// 25 steps from 1 to 0.
    /// </summary>
    public float fadeTime;

    /// <summary>
    /// state is the panel currently shown and newState is the requested one; a transition runs
    /// while they differ.
    /// </summary>
    States state;
    States newState;
    Image[] fadeOutImages;
    Image[] fadeInImages;
    Text[] fadeOutTexts;
    Text[] fadeInTexts;

    /// <summary>
    /// These flags mark the two halves of the current transition, and both are reset by each
    /// button.
    /// </summary>
    bool fadedOut;
    bool fadedIn;

    // Use this for initialization
    public void Start ()
    {
        fadedOut = false;
        fadedIn = false;
        state = States.INTRO;
        newState = States.INTRO;
    }
	
    void FixedUpdate()
    {
        if (state != newState)
        {
            // Fade-out runs first; fade-in starts on a later step.
            if(!fadedOut )
            { 
                for (int i = 0; i < fadeOutImages.Length; i++)
                {
                    Color tempColor = fadeOutImages[i].color;
                    tempColor.a -= Time.fixedDeltaTime / fadeTime;
                    // fadedOut is set as soon as any single element drops below zero, and that
                    // ends the phase for all of them, so elements that started at a lower alpha
                    // end it first.
                    if (tempColor.a < 0.0f )
                    {
                        tempColor.a = 0.0f;
                        fadedOut = true;
                    }
                    fadeOutImages[i].color = tempColor;
                }
                for (int i = 0; i < fadeOutTexts.Length; i++)
                {
                    Color tempColor = fadeOutTexts[i].color;
                    tempColor.a -= Time.fixedDeltaTime / fadeTime;
                    if (tempColor.a < 0.0f)
                    {
                        tempColor.a = 0.0f;
                        fadedOut = true;
                    }
                    fadeOutTexts[i].color = tempColor;
                }
                // The panels swap only after fade-out: the outgoing panel is deactivated and the
                // incoming one activated, with its elements already at alpha 0 from the button.
                if( fadedOut )
                {
                    switch (state)
                    {
                        case States.INTRO:
                            introPanel.SetActive(false);
                            break;
                        case States.PLAYERNUMBER:
                            playerNumber.SetActive(false);
                            break;
                        case States.CREDITS:
                            creditsPanel.SetActive(false);
                            break;
                        default:
                            break;
                    }
                    switch (newState)
                    {
                        case States.INTRO:
                            introPanel.SetActive(true);
                            break;
                        case States.PLAYERNUMBER:
                            playerNumber.SetActive(true);
                            break;
                        case States.CREDITS:
                            creditsPanel.SetActive(true);
                            break;
                        default:
                            break;
                    }
                }
            }
            else if(!fadedIn )
            {
                for (int i = 0; i < fadeInImages.Length; i++)
                {
                    Color tempColor = fadeInImages[i].color;
                    tempColor.a += Time.fixedDeltaTime / fadeTime;
                    // The same any-element rule applies here; alpha clamps at 1, so an element
                    // that reaches it ends up fully opaque whatever alpha it had before.
                    if (tempColor.a > 1.0f)
                    {
                        tempColor.a = 1.0f;
                        fadedIn = true;
                    }
                    fadeInImages[i].color = tempColor;
                }
                for (int i = 0; i < fadeInTexts.Length; i++)
                {
                    Color tempColor = fadeInTexts[i].color;
                    tempColor.a += Time.fixedDeltaTime / fadeTime;
                    if (tempColor.a > 1.0f)
                    {
                        tempColor.a = 1.0f;
                        fadedIn = true;
                    }
                    fadeInTexts[i].color = tempColor;
                }
                if( fadedIn )
                {
                    // Committing state ends the transition, and later steps do nothing until a
                    // button sets newState again.
                    state = newState;
                }
            }
        }
    }

    public void PlayButton()
    {
        // Loads by build index.
        SceneManager.LoadScene(1);
    }

    public void CreditsButton()
    {
        // Passing true includes inactive children, so components under the hidden credits panel
        // are found.
        fadeOutImages = introPanel.GetComponentsInChildren<Image>(true);
        fadeInImages = creditsPanel.GetComponentsInChildren<Image>(true);
        fadeOutTexts = introPanel.GetComponentsInChildren<Text>(true);
        fadeInTexts = creditsPanel.GetComponentsInChildren<Text>(true);

        // Resetting both flags makes a new transition run both halves; pressing during a fade
        // restarts it with the new arrays.
        fadedOut = false;
        fadedIn = false;
        //Makes the panel invisible by setting the alpha channel to 0
        for (int i = 0; i < fadeInImages.Length; i++)
        {
            Color tempColor = fadeInImages[i].color;
            tempColor.a = 0.0f;
            fadeInImages[i].color = tempColor;
        }
        for (int i = 0; i < fadeInTexts.Length; i++)
        {
            Color tempColor = fadeInTexts[i].color;
            tempColor.a = 0.0f;
            fadeInTexts[i].color = tempColor;
        }

        newState = States.CREDITS;
    }
    /// <summary>
    /// Mirrors CreditsButton with the panels swapped, targeting INTRO.
    /// </summary>
    public void BackButton()
    {
        fadeOutImages = creditsPanel.GetComponentsInChildren<Image>(true);
        fadeInImages = introPanel.GetComponentsInChildren<Image>(true);
        fadeOutTexts = creditsPanel.GetComponentsInChildren<Text>(true);
        fadeInTexts = introPanel.GetComponentsInChildren<Text>(true);

        fadedOut = false;
        fadedIn = false;
        //Makes the panel invisible by setting the alpha channel to 0
        for (int i = 0; i < fadeInImages.Length; i++)
        {
            Color tempColor = fadeInImages[i].color;
            tempColor.a = 0.0f;
            fadeInImages[i].color = tempColor;
        }
        for (int i = 0; i < fadeInTexts.Length; i++)
        {
            Color tempColor = fadeInTexts[i].color;
            tempColor.a = 0.0f;
            fadeInTexts[i].color = tempColor;
        }

        newState = States.INTRO;
    }

    public void ExitButton()
    {
        // Application.Quit has no effect when running inside the editor.
        Application.Quit();
    }

    public void Player2()
    {
        SceneManager.LoadScene(4);
    }

    public void Player4()
    {
        SceneManager.LoadScene(4);
    }
}
