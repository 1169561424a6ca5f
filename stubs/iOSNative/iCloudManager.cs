// Stand-in for iOS Native's iCloudManager, iCloudData and IOSNativeUtility (written from iOSManagers' calls).
using System;
using UnityEngine;
using SA.Common.Models;

/// <summary>iCloud key-value store: never initialised, never answers.</summary>
public class iCloudManager
{
    public static readonly iCloudManager Instance = new iCloudManager();

    public static event Action<Result> OnCloudInitAction;

    public static event Action<iCloudData> OnCloudDataReceivedAction;

    public void requestDataForKey(string key)
    {
    }

    public void setFloat(string key, float value)
    {
    }
}

/// <summary>A value received from the iCloud key-value store.</summary>
public class iCloudData
{
    public string key { get; private set; }

    public float floatValue { get; private set; }

    public bool IsEmpty
    {
        get { return true; }
    }
}

/// <summary>Native helpers; the rating page redirect is printed instead of opened.</summary>
public static class IOSNativeUtility
{
    public static void RedirectToAppStoreRatingPage()
    {
        Debug.Log("IOSNativeUtility: redirect to the App Store rating page");
    }
}
