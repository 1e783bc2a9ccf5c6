/*
 * Connects the FuseAPI session and ad events to logging and hint handling. Start subscribes the
 * handlers and then opens a session with an app key. OnDestroy unsubscribes them again. An
 * availability reply shows an ad when one is available and no error is flagged. When no ad is
 * available, it tells HintManager instead.
 */
using UnityEngine;

using Assets.Scripts.Utilities;

public class FuseBoxx : MonoBehaviour
{
    void Start()
    {
        // Handlers are attached before StartSession, so a SessionStartReceived raised in response
        // finds SessionStarted already subscribed.
        RegisterActions();        // 1

        FuseAPI.StartSession("YOUR_FUSE_APP_KEY");    // 2
    }

    void OnDestroy()
    {
        // FuseAPI's events are reached through the type, so without this the destroyed component
        // would stay subscribed and keep being called.
        UnRegisterActions();      // 5
    }

    void RegisterActions()
    {
        FuseAPI.SessionStartReceived += SessionStarted;                 // responds to #2
        FuseAPI.AdAvailabilityResponse += AdAvailabilityResponse;       // 3
        FuseAPI.AdWillClose += AdWillClose;             // 6

        GameManager.Instance.LogOutput("Actions registered", false);
    }

    void SessionStarted()
    {
        GameManager.Instance.LogOutput("Session started", false);
    }

    void AdAvailabilityResponse(int isAdAvailable, int hasError)        // responds to #3
    {
        // Both arguments are int flags where 1 means yes. Any hasError value other than 1 counts
        // as no error. When no ad is available, the error flag is not checked.
        if (isAdAvailable == 1)
        {
            GameManager.Instance.LogOutput("Ad availability response: isAdAvailable = " + isAdAvailable + ", hasError = " + hasError, false);
            if (hasError != 1)
            {
                GameManager.Instance.LogOutput("Showing Ad!!", false);
                FuseAPI.ShowAd(); // 4                
            }
            else
            {
                GameManager.Instance.LogOutput("THERE WAS AN ERROR", false);
            }
        }
        else
        {
            GameManager.Instance.LogOutput("NO AD WAS AVAILABLE", false);
            // Lets HintManager react when no ad will be shown.
            HintManager.Instance.AdNotAvailable();
        }
    }

    void UnRegisterActions()
    {
        // The opposite of RegisterActions.

        FuseAPI.SessionStartReceived -= SessionStarted;
        FuseAPI.AdAvailabilityResponse -= AdAvailabilityResponse;
        FuseAPI.AdWillClose -= AdWillClose;
    }

    void AdWillClose()
    {
        GameManager.Instance.LogOutput("AdWillClose", false);
    }

    void Update()
    {

    }
}
