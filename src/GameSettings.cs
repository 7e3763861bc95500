/*
 * Holds tunable purchase and ad values as an asset created from the Assets menu, which DataLoader
 * loads lazily from Resources.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

[CreateAssetMenu]
public class GameSettings : ScriptableObject
{
    [Header("SKU's")]
    public List<InAppByStore> PurchaseIds = new List<InAppByStore>();

    [Header("Ads")]
    public int ADS_INTERSTITIAL_MIN_LEVEL = 6;
    public int ADS_INTERSTITIAL_LEVEL_SPAN = 2;
    public int ADS_INTERSTITIAL_GAME_SPAN = 4;
}
