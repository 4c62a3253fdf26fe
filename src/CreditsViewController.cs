/*
 * Shows the credits for a fixed time, then leaves. Initialize ends the prep-room analytics viewing
 * and starts a coroutine that adds up frame times until CreditsTime seconds have passed. It then
 * loads the Loading scene with GoToSceneAfterCredits as the next scene.
 */
using System.Collections;
using SoldeNix;
using UnityEngine;

public class CreditsViewController : MonoBehaviour, ISceneViewController
{
	public bool Initialized { get; private set; }

	public float CreditsTime = 42;
	public Scenes.Scene GoToSceneAfterCredits = Scenes.Scene.Splash;

	private float m_timer;

	public void Initialize(object LoadData)
	{
		Initialized = true;

		ManagerLocator.Analytics.EndPrepRoomViewing(GameState.Day, GameState.Part);

		StartCoroutine(CreditsTimer());
	}

	private IEnumerator CreditsTimer()
	{
		m_timer = 0.0f;
		while (m_timer < CreditsTime)
		{
			// Time.deltaTime is scaled time, so a zero time scale holds the credits on screen.
			m_timer += Time.deltaTime;
			yield return null;
		}

		ManagerLocator.SceneManager.LoadSceneAdditiveAsync(Scenes.GetSceneNameFromEnum(Scenes.Scene.Loading), LoadingViewController.CreateLoadingData(Scenes.GetSceneNameFromEnum(GoToSceneAfterCredits), string.Empty, Color.white, Color.white, null), null);
	}
}
