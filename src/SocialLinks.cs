/*
 * Holds four fixed social-media page addresses and opens each through Application.OpenURL, one
 * public method per site.
 */
using UnityEngine;

public class SocialLinks : MonoBehaviour
{
	/// <summary>
	/// Addresses are compile-time constants, so changing one needs a rebuild.
	/// </summary>
	const string FACEBOOK_URL = "https://www.facebook.com/ExampleStudioGames";
	const string TWITTER_URL = "https://www.twitter.com/example_studio";
	const string INSTAGRAM_URL = "https://www.instagram.com/ExampleStudioGames";
	const string TWITCH_URL = "https://www.twitch.tv/ExampleStudio";

	public void OpenFacebook()
	{
		Application.OpenURL(FACEBOOK_URL);
	}

	public void OpenTwitter()
	{
		Application.OpenURL(TWITTER_URL);
	}

	public void OpenInstagram()
	{
		Application.OpenURL(INSTAGRAM_URL);
	}

	public void OpenTwitch()
	{
		Application.OpenURL(TWITCH_URL);
	}
}
