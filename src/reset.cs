/*
 * Reloads the active scene by its build index, and declares two empty serializable UnityEvent
 * types for winning and losing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

[System.Serializable]
public class GameWinEvent : UnityEvent { }

[System.Serializable]
public class GameLostEvent : UnityEvent { }

public class reset : MonoBehaviour
{
    private void ResetGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

}
