/*
 * Scene data that adds a camera position, a background music clip and a transparency value.
 */
using UnityEngine;
using SoldeNix;

public class MSSceneData : SceneData
{
	public Vector3 CameraPosition;
	public AudioClip BackgroundMusic;
	public float Transparency;
}
