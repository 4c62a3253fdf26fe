/*
 * Gathers every component of type T across all loaded scenes, including those on inactive objects,
 * into one array ordered by scene index and then root order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ObjectUtilities
{
    public static T[] FindAllComponentsOfType<T>()
    {
        // Starts empty, so the result is an empty array, never null, when nothing matches.
        T[] objects = new T[0];

        for (int sceneIndex = 0; sceneIndex < SceneManager.sceneCount; sceneIndex++)
        {
            Scene scene = SceneManager.GetSceneAt(sceneIndex);
            GameObject[] rootGameObjects = scene.GetRootGameObjects();
            foreach (GameObject rootGameObject in rootGameObjects)
            {
                T[] sceneObjects = rootGameObject.GetComponentsInChildren<T>(true);

                // Each root's results are appended by allocating a larger array and copying both
                // parts into it.
                T[] newObjectsArray = new T[objects.Length + sceneObjects.Length];
                objects.CopyTo(newObjectsArray, 0);
                sceneObjects.CopyTo(newObjectsArray, objects.Length);
                objects = newObjectsArray;
            }
        }

        return objects;
    }
}
