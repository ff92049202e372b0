/*
 * Wraps the Facebook SDK. Start initializes the SDK, or, if it is already initialized, calls
 * FB.ActivateApp. ShareLink shares a fixed store link and sets GameData.HasSharedFBLink when the
 * result dictionary reports "did_complete" or "posted" as true.
 */
using UnityEngine;
using System;

using Facebook.Unity;

public class FacebookHelper : MonoBehaviour {

    void Start() {
        if (!FB.IsInitialized) {
            FB.Init();
        }
        else {
            FB.ActivateApp();
        }
    }

    public bool IsLoggedIn {
        get {
            return FB.IsLoggedIn;
        }
    }


    public void ShareLink() {
        Uri refURI = new Uri("https://play.google.com/store/apps/details?id=com.example.fightgame");
        FB.ShareLink(
        refURI,
        string.Empty,
        string.Empty,
        null,
        delegate (IShareResult result) {
            // A result that carries an Error leaves HasSharedFBLink unchanged.
            if (result.Error == null) {
                Logger.Log(result.RawResult);

                bool didComplete;
                if (Facebook.Unity.Utilities.TryGetValue(result.ResultDictionary, "did_complete", out didComplete)) {
                    Logger.Log("did_complete", result.ResultDictionary["did_complete"]);
                    if (didComplete) {
                        GameData.HasSharedFBLink = true;
                    }
                }
                // Reuses didComplete for the "posted" key. Either flag being true is enough to
                // mark the link as shared.
                if (Facebook.Unity.Utilities.TryGetValue(result.ResultDictionary, "posted", out didComplete)) {
                    Logger.Log("posted", result.ResultDictionary["posted"]);
                    if (didComplete) {
                        GameData.HasSharedFBLink = true;
                    }
                }
            }
        });


    }
}
