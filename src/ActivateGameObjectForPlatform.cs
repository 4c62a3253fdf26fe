/*
 * Tests the current platform against the ShowOnPlatform flag mask at start; a match keeps the
 * object active, otherwise it is deactivated and destroyed.
 */
using UnityEngine;

public class ActivateGameObjectForPlatform : MonoBehaviour
{
    [EnumFlag]
    public RuntimePlatformHelper.SupportedPlatforms ShowOnPlatform;

    void Start()
    {
        if((ShowOnPlatform & RuntimePlatformHelper.GetCurrentPlatform()) > 0)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }
}
