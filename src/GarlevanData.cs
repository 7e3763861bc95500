/*
 * Groups per-service identifiers, links and keys as string fields of one asset, sectioned by
 * Header attributes in the Inspector.
 */
using UnityEngine;

/// <summary>
/// DataLoader loads this from Resources under "garlevandata". Every field starts empty and is filled
/// in on the asset.
/// </summary>
[CreateAssetMenu]
public class GarlevanData : ScriptableObject
{
    [Header("Google")]
    public string GOOGLE_APP_URL = string.Empty;

    public string GOOGLE_DEV_URL = string.Empty;

    public string ANDROID_INAPP_PUBLIC_KEY = string.Empty;

    [Header("Apple")]
    public string APPLE_APP_URL = string.Empty;

    public string APPLE_DEV_URL = string.Empty;

    public string IOS_INAPP_PUBLIC_KEY = string.Empty;

    [Header("VKontakte")]
    public string VK_APP_GROUP_ID = string.Empty;

    public string VK_GAMES_GROUP_URL     = string.Empty;
    public string VK_APP_CLIENT_SECRET   = string.Empty;

    [Header("Appodeal")]
    public string APPODEAL_ADS_APP_ID_ANDROID = string.Empty;
    public string APPODEAL_ADS_APP_ID_IOS     = string.Empty;

    [Header("Facebook")]
    public string FACEBOOK_DEV_GROUP_URL = string.Empty;

    /// <summary>
    /// Both store properties read the Google fields on every platform; these getters never read the
    /// Apple fields.
    /// </summary>
    public string StoreDevURL
    {
        get { return GOOGLE_DEV_URL; }
    }

    public string StoreAppURL
    {
        get { return GOOGLE_APP_URL; }
    }
}
