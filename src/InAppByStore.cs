/*
 * Serializable pairing of a store with the products offered in it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

[Serializable]
public class InAppByStore
{
    public AppStore Store;
    public List<InAppManager.IAP> Iap = new List<InAppManager.IAP>();
}
