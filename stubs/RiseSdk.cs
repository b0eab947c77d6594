// Stand-in for the RiseSdk ad, rate, login and exit SDK, which can't be had here: each call logs what
// was asked. No ad is shown, no store opens, nobody signs in and the app does not quit.
using UnityEngine;

public class RiseSdk
{
    public static readonly RiseSdk Instance = new RiseSdk();

    public void Rate()
    {
        Debug.Log("RiseSdk: Rate");
    }

    public void ShowMore()
    {
        Debug.Log("RiseSdk: ShowMore");
    }

    public void Login()
    {
        Debug.Log("RiseSdk: Login");
    }

    public void OnExit()
    {
        Debug.Log("RiseSdk: OnExit");
    }

    public void ShowAd(string tag)
    {
        Debug.Log("RiseSdk: ShowAd " + tag);
    }
}
