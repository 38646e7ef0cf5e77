/*
 * Holds store links, social and support addresses, ad timing and ad IDs, exposed through a static
 * Instance set in Awake. StoreSpecificSetting picks the per-store entry that matches the store in
 * MainStatic's store database. OpenRateWindow uses that entry's rate page to send the player to
 * the store. Awake must run before either is used through Instance.
 */
using UnityEngine;
using System;

/// <summary>
/// Serializable so that an array of these can be edited in the Inspector, one entry per store.
/// </summary>
[Serializable]
public class StoreSpecificSettings
{
    public Stores store;
    public string storeUrl;
    public string visitOurGamesUrl;
    public string ratePageUrl;
    public bool supportAdad;
}

public class GeneralSettings : MonoBehaviour
{
    private static GeneralSettings _instance;

    public static GeneralSettings Instance { get => _instance; }

    public StoreSpecificSettings[] storeSpecificSettings;
    /// <summary>
    /// Cache for the entry that matches the current store, filled on the first successful lookup.
    /// </summary>
    StoreSpecificSettings storeSpecificSetting;

    public string telegramUrl;
    public string facebookUrl;
    public string instagramUrl;

    public string InfoFileUrl;

    public string SupportEmail;
    public string ErrorEmailSubject;
    public string ContactEmailSubject;
    public float RateUsMessageTime;

    public string PricesFileUrl;

    public float BannerAdShowDelay;

    public string adPlayAppID;
    public string adPlayDevID;

    void Awake()
    {
        _instance = this;      
    }



    public StoreSpecificSettings StoreSpecificSetting
    {
        get
        {
            // Only a match is cached, so when no entry matches, every call searches again and logs
            // the error again.
            if (storeSpecificSetting == null)
            {
                for (int i = 0; i < storeSpecificSettings.Length; i++)
                {
                    // The first entry with a matching store wins, and any later duplicates are
                    // ignored.
                    if (storeSpecificSettings[i].store == MainStatic.instance.storeDB.store)
                    {
                        storeSpecificSetting = storeSpecificSettings[i];
                        return storeSpecificSetting;
                    }
                }
                Debug.LogError("No Store Specific Settings for " + MainStatic.instance.storeDB.store + " in general settings",this);
                return null;
            }
            return storeSpecificSetting;
        }
    }

    public void OpenRateWindow()
    {
        switch (MainStatic.instance.storeDB.store)
        {
            case Stores.CafeBazaar:

                // Builds an Android intent with the EDIT action on the rate page URI and starts it
                // from Unity's current activity, so this branch works only on an Android player.
                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", Instance.StoreSpecificSetting.ratePageUrl);
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", "android.intent.action.EDIT", uriObject);

                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
                currentActivity.Call("startActivity", intentObject);
                break;
            case Stores.IranApps:
                Application.OpenURL(GeneralSettings.Instance.StoreSpecificSetting.ratePageUrl);
                break;
            // Steam and any other store have no rate action, so nothing happens.
            case Stores.Steam:
                break;
            default:
                break;
        }
    }
}
