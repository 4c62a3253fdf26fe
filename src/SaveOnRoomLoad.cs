/*
 * Lets a scene object save current progress through the save manager.
 */
using UnityEngine;
using SoldeNix;

public class SaveOnRoomLoad : MonoBehaviour
{
	public void TrySaveProgress()
	{
		ManagerLocator.Save.SaveGame();
	}
}
