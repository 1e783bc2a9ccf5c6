// Stand-in for the ad SDK's FuseAPI, written for this project. Ad services are not rebuilt: a
// session starts at once, no ad is ever available unless a test says so, and a shown ad closes at
// once.
using System;

public static class FuseAPI
{
    public static event Action SessionStartReceived;
    public static event Action<int, int> AdAvailabilityResponse;
    public static event Action AdWillClose;

    /// <summary>
    /// Only a test's own call sets this.
    /// </summary>
    internal static bool adAvailable;

    public static void StartSession(string appKey)
    {
        if (SessionStartReceived != null)
        {
            SessionStartReceived();
        }
    }

    public static void CheckAdAvailable()
    {
        if (AdAvailabilityResponse != null)
        {
            AdAvailabilityResponse(adAvailable ? 1 : 0, 0);
        }
    }

    public static void ShowAd()
    {
        if (AdWillClose != null)
        {
            AdWillClose();
        }
    }
}
