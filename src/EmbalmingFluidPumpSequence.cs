using UnityEngine;
using System.Collections;
using SoldeNix;

/// <summary>
/// Defines a pump action tha shrinks the embalming fluid in the machine, 
/// increases the amount in the tube, and moves the texture in the tube so that
/// it looks like the fluid is moving.
/// </summary>
public class EmbalmingFluidPumpSequence : SequenceableAction {

	/// <summary>
	/// The new height of the fluid in the machine.
	/// </summary>
	public float NewHeight = 0.0f;

	/// <summary>
	/// The pump time.
	/// </summary>
	public float PumpTime = 2.0f;

	/// <summary>
	/// The tube renderer.
	/// </summary>
	public MeshRenderer TubeRenderer;

	/// <summary>
	/// The draining renderer.
	/// </summary>
	public MeshRenderer DrainingRenderer;

	/// <summary>
	/// Starts the action
	/// </summary>
	public override void OnStartAction()
	{
		StartCoroutine(Pump());
	}

	private IEnumerator Pump()
	{
		float timer = 0.0f;
		float startHeight = (StationController.Instance.GetStationButton(StationCursor.StationButtonType.EmbalmingMachine) as EmbalmingButton).Liquid.rect.height;
		while (timer < PumpTime)
		{
			timer = Mathf.Clamp(timer + Time.deltaTime, 0.0f, PumpTime);
			float percent = timer / PumpTime;
			(StationController.Instance.GetStationButton(StationCursor.StationButtonType.EmbalmingMachine) as EmbalmingButton).Liquid.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Lerp(startHeight, NewHeight, percent));
			TubeRenderer.material.mainTextureOffset = new Vector2(0.0f, percent * 0.78f);

			DrainingRenderer.material.mainTextureOffset = new Vector2(0.0f, percent * 0.78f);

			yield return null;
		}
		ActionComplete();
	}
}
