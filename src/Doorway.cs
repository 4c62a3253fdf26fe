/*
 * Clickable doorway that additively loads SceneName when clicked and deactivates that scene's root
 * objects once loading finishes. When the player reaches the target point it waits for loading to
 * finish, reactivates those objects and moves the prep-room camera to the scene's camera position.
 * m_sceneData links these steps, so OnObjectInteracted has to run before OnPlayerArrival.
 */
using System.Collections;
using SoldeNix;
using UnityEngine;

public class Doorway : InteractiveDestination
{
    public string SceneName;

    private SceneData m_sceneData;

    public override void OnObjectInteracted()
    {
        base.OnObjectInteracted();

        // Fetched before the load starts so the load callback and the arrival coroutine read the
        // same SceneData.
        m_sceneData = ManagerLocator.SceneManager.GetSceneData(SceneName);

        ManagerLocator.SceneManager.LoadSceneAdditiveAsync(SceneName, null, OnSceneLoaded);
    }

    public override void OnPlayerArrival()
    {
        StartCoroutine(WaitForReadyTransition());
    }

    private void OnSceneLoaded(SceneData sceneData)
    {
        GameObject[] rootObjects = m_sceneData.SceneAsset.GetRootGameObjects();

        SetAllObjectsActive(rootObjects, false);
    }

    private IEnumerator WaitForReadyTransition()
    {
        // Polls once per frame because the player can arrive before the load completes.
        while (m_sceneData.LoadProgress < 1f)
        {
            yield return null;
        }

        GameObject[] rootObjects = m_sceneData.SceneAsset.GetRootGameObjects();

        SetAllObjectsActive(rootObjects, true);

        // The cast expects the scene data to be an MSSceneData, which carries CameraPosition.
        Singleton<RoomController>.Instance.PrepRoomCamera.SetTargetTransform(((MSSceneData) m_sceneData).CameraPosition, 1f);
    }

    private void SetAllObjectsActive(GameObject[] objects, bool value)
    {
        for (int i = 0; i < objects.Length; ++i)
        {
            objects[i].SetActive(value);
        }
    }
}
