/*
 * Static cloud-save entry points: Initialize and StoreStringToCloud have empty bodies, and
 * RequestStringFromCloud returns string.Empty for any key.
 */
using UnityEngine;

public static class CloudSave
{
    public static void Initialize()
    {

    }

    public static void StoreStringToCloud(string recordType, string recordName, string recordValue)
    {

    }

    public static string RequestStringFromCloud(string key)
    {
        string playerTag = string.Empty;

        return playerTag;
    }
}
