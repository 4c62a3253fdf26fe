/*
 * Loads and writes options and game progress on background threads. Initialize sets the paths and
 * defaults, starts LoadSaves on a thread with the screen resolution, and polls IsInitialized each
 * frame before calling onComplete. Once every manager is up, the loaded options are applied.
 * Progress alternates between two slot files, the options file records the last slot written, and
 * at load the local slot file is weighed against the cloud copy by day and part.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Threading;

public class SaveDataManager : MonoBehaviour, SoldeNix.IManager
{
	public ColourList HighlightColours;
	public NpcHashLists NpcLists;

	public GameSaveData GameData { get; private set; }
	public OptionsSaveData Options { get; private set; }
	public bool HasSave { get; private set; }
	public bool IsInitialized { get; private set; }

	/// <summary>
	/// Snapshot of the options as last read or written; ResetOptionsToSaved reapplies it and drops
	/// unsaved changes to Options.
	/// </summary>
	private OptionsSaveData m_lastLoadedOptions;
	/// <summary>
	/// Either 0 or 1; selects which slot file is read or written next.
	/// </summary>
	private int m_currentSaveSlot;

	private const string CLOUDSAVE_TYPE = "MTSaveData";
	private const string CLOUDSAVE_KEY = "saveData";

	private string m_saveDataPath;
	private string m_optionsDataPath;

	public void Initialize(Action onComplete)
	{
		CloudSave.Initialize();

		SoldeNix.ManagerLocator.ManagersInitializedEvent += OnManagersInitialized;

		m_saveDataPath = Path.Combine(Application.persistentDataPath, "savedata");

		m_optionsDataPath = Path.Combine(Application.persistentDataPath, "options");

		GameData = new GameSaveData();
		Options = new OptionsSaveData();
		m_lastLoadedOptions = new OptionsSaveData();

		var thread = new System.Threading.Thread(LoadSaves);
		var resolution = Screen.currentResolution;
		// LoadSaves runs off the main thread, so the resolution is read here and passed in.
		thread.Start(new GameOptions.Vector2I(resolution.width, resolution.height));

		StartCoroutine(WaitForInitialization(onComplete));
	}

	private void OnManagersInitialized()
	{
		ResetOptionsToSaved();
	}

	private void LoadSaves(object resolutionObject)
	{
		var resolution = (GameOptions.Vector2I)resolutionObject;

		if (File.Exists(m_optionsDataPath))
		{
			try
			{
				using (StreamReader readFile = new StreamReader(m_optionsDataPath))
				{
					var readText = readFile.ReadToEnd();
	
					// Fills the existing Options object from the JSON; fields missing from the
					// file keep their defaults.
					JsonUtility.FromJsonOverwrite(readText, Options);
	
					// A version of 0 is treated as version 1, revision 0.
					if (Options.Version == 0)
					{
						Options.Version = 1;
						Options.Revision = 0;
					}
	
					Options.CopyValues(m_lastLoadedOptions);
				}
			}
			catch
			{
				// An unreadable options file is replaced by defaults, and Join makes loading wait
				// until they are written out.
				Options = GenerateOptionsFile(resolution.x, resolution.y);
				Options.CopyValues(m_lastLoadedOptions);
				SaveOptionsData().Join();
			}
		}
		else
		{
			Options = GenerateOptionsFile(resolution.x, resolution.y);
			Options.CopyValues(m_lastLoadedOptions);
			SaveOptionsData().Join();
		}

		// The slot recorded at the last save is the one whose file is read.
		m_currentSaveSlot = Options.SaveSlot;

		var cloudJson = CloudSave.RequestStringFromCloud(CLOUDSAVE_KEY);

		if (File.Exists(GetGameSavePath()))
		{
			try
			{
				using (StreamReader readFile = new StreamReader(GetGameSavePath()))
				{
					var readText = readFile.ReadToEnd();
	
					GameSaveData localSaveData;
					try
					{
						localSaveData = JsonUtility.FromJson<GameSaveData>(readText);
					}
					catch
					{
						localSaveData = null;
					}
	
					GameSaveData cloudSaveData;
					try
					{
						cloudSaveData = string.IsNullOrEmpty(cloudJson) ? null : JsonUtility.FromJson<GameSaveData>(cloudJson);
					}
					catch
					{
						cloudSaveData = null;
					}

					// The two sources are parsed separately, so one corrupt copy still leaves the
					// other usable.
					var latestSave = CompareAndReturnLatestGameSavedata(localSaveData, cloudSaveData);
					MountGameSaveObject(latestSave);
					HasSave = true;
				}
			}
			catch
			{
				HasSave = false;
			}
		}
		else if (!string.IsNullOrEmpty(cloudJson))
		{
			HasSave = CreateSaveDataObjectAndUpdateIfRequired(cloudJson);
		}
		else
		{
			HasSave = false;
		}

		// Set last, so WaitForInitialization calls onComplete only after everything above is in
		// place.
		IsInitialized = true;
	}

	public void SaveGame()
	{
		GameData.Day = GameState.Day;
		GameData.Part = GameState.Part;
		GameData.SuicideOk = GameState.SuicideSelected;

		StartSave();

		// Set at once, even though the write itself runs later on its thread.
		HasSave = true;
	}

	private Thread SaveGameData()
	{
		// Returned without being started; StartSave passes it to StartAndWaitForThread.
		var thread = new Thread(() =>
		{
			try
			{
				using (StreamWriter writeFile = new StreamWriter(GetGameSavePath()))
				{

					var json = JsonUtility.ToJson(GameData);


					writeFile.Write(json);
					// The options record the slot just written, so the next load reads this file.
					Options.SaveSlot = m_currentSaveSlot;
					SaveOptionsData().Join();
					CloudSave.StoreStringToCloud(CLOUDSAVE_TYPE, CLOUDSAVE_KEY, json);

					// Flips the slot for the next save: slot 1 becomes 2 by the increment, then 2
					// % 2 = 0 is assigned.
					m_currentSaveSlot = ++m_currentSaveSlot % 2;
				}
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
		});

		return thread;
	}

	public void SaveOptions()
	{
		// The returned thread is not waited on.
		SaveOptionsData();
	}

	private Thread SaveOptionsData()
	{
		var thread = new Thread(() =>
		{
			try
			{
				using (StreamWriter writeFile = new StreamWriter(m_optionsDataPath))
				{
					var json = JsonUtility.ToJson(Options);

					writeFile.Write(json);
					writeFile.Flush();

					// Runs only after the write succeeds, so the snapshot matches the file.
					Options.CopyValues(m_lastLoadedOptions);
				}
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
		});

		thread.Start();

		return thread;
	}

	private OptionsSaveData GenerateOptionsFile(int screenWidth, int screenHeight)
	{
		if (RuntimePlatformHelper.IsMobile)
		{
			// Mobile defaults drop anti-aliasing and use low shadows. High-density displays store
			// a scaled-down resolution, so 2048 × 1536 gives a width of 1024 (half) and a height
			// of 1024 (two thirds).
			return new OptionsSaveData
			{
				Version = 1,
				Revision = 0,
				AALevel = 0,
				FontSize = GameOptions.FontSize.Small,
				Fullscreen = GameOptions.FullscreenSettings.Fullscreen,
				HighlightColourIndex = 0,
				MusicLevel = 1,
				SFXLevel = 1,
				SaveSlot = 0,
				Shadows = GameOptions.ShadowLevel.Low,
				ScreenHeight = RuntimePlatformHelper.IsHighDensityDisplay ? Mathf.RoundToInt(screenHeight * 2.0f / 3.0f) : screenHeight,
				ScreenWidth = RuntimePlatformHelper.IsHighDensityDisplay ? Mathf.RoundToInt(screenWidth / 2.0f) : screenWidth
			};
		}

		return new OptionsSaveData
		{
			Version = 1,
			Revision = 0,
			AALevel = 2,
			FontSize = GameOptions.FontSize.Small,
			Fullscreen = GameOptions.FullscreenSettings.Fullscreen,
			HighlightColourIndex = 0,
			MusicLevel = 1,
			SFXLevel = 1,
			SaveSlot = 0,
			Shadows = GameOptions.ShadowLevel.MediumSoft,
			ScreenHeight = screenHeight,
			ScreenWidth = screenWidth
		};
	}

	private GameSaveData GenerateSaveFile()
	{
		return new GameSaveData
		{
			Version = 1,
			Revision = 1,
			Day = 1,
			Part = 1,
			SuicideOk = false,
			NpcHashList = new List<int>()
		};
	}

	public void ResetOptionsToSaved()
	{
		// Restores the slot along with the settings, so a later save writes to the slot the
		// options file names.
		m_currentSaveSlot = m_lastLoadedOptions.SaveSlot;

		GameOptions.SetAntiAliasing(m_lastLoadedOptions.AALevel);
		GameOptions.SetEmailFontSize(m_lastLoadedOptions.FontSize);
		GameOptions.SetHighlightColourIndex(m_lastLoadedOptions.HighlightColourIndex);
		GameOptions.SetFullscreen(m_lastLoadedOptions.Fullscreen);
		GameOptions.SetMusicVolume(m_lastLoadedOptions.MusicLevel);
		GameOptions.SetSFXVolume(m_lastLoadedOptions.SFXLevel);
		GameOptions.SetShadows(m_lastLoadedOptions.Shadows);
		GameOptions.SetResolution(new GameOptions.Vector2I(m_lastLoadedOptions.ScreenWidth, m_lastLoadedOptions.ScreenHeight));
	}

	private string GetGameSavePath()
	{
		// Slot 1 gives the save path with "1" appended directly, as in ".../savedata1".
		return string.Format("{0}{1}", m_saveDataPath, m_currentSaveSlot);
	}

	private IEnumerator WaitForInitialization(Action onComplete)
	{
		// Polls once per frame until LoadSaves finishes on its thread.
		while (IsInitialized == false)
		{
			yield return null;
		}

		onComplete();
	}

	public void ClearSaveData()
	{
		GameData = GenerateSaveFile();
	}

	private void StartSave()
	{
		// The save overlay starts before the write thread and ends once the thread completes.
		StartCoroutine(ShowSaveAnimation(SaveGameData()));
	}

	private IEnumerator ShowSaveAnimation(Thread thread)
	{
		SoldeNix.ManagerLocator.Overlay.StartSave();
		yield return new StartAndWaitForThread(thread);
		SoldeNix.ManagerLocator.Overlay.EndSave();
	}

	private void Update10to11(GameSaveData saveData)
	{
		// Fixes a null list when loading a save from version 1.0
		saveData.NpcHashList = new List<int>();

		saveData.Revision = 1;
	}

	public void AddNpcToList(string npcName)
	{
		var hashValue = npcName.GetHashCode();

		// Only NPCs listed for the current SuicideOk variant and not yet counted are added; a
		// repeat or unlisted name goes to the error log.
		if (NpcLists.IsNpcInList(hashValue, GameData.SuicideOk) && !GameData.NpcHashList.Contains(hashValue))
		{
			GameData.NpcHashList.Add(hashValue);

			// The achievement unlocks when the count reaches the variant's total, for example on
			// the fifth of five listed NPCs.
			if (GameData.NpcHashList.Count == NpcLists.GetNpcCount(GameData.SuicideOk))
			{
				SoldeNix.ManagerLocator.Platform.UnlockAchievement("Chatty Charlie");
			}
		}
		else
		{
			Debug.LogError("Didn't add " + npcName + " to hash list. Hash value is " + hashValue);
		}
	}

	private bool CreateSaveDataObjectAndUpdateIfRequired(string json)
	{
		try
		{
			// Overwrites the current GameData in place; a parse failure returns false, which
			// becomes HasSave.
			JsonUtility.FromJsonOverwrite(json, GameData);
		}
		catch
		{
			return false;
		}

		if (GameData.Version == 0)
		{
			GameData.Version = 1;
			GameData.Revision = 0;
		}

		// Migration for 1.0 to 1.1
		if (GameData.Version == 1 && GameData.Revision == 0)
		{
			Update10to11(GameData);
		}

		return true;
	}

	private void MountGameSaveObject(GameSaveData saveObject)
	{
		// Unlike CreateSaveDataObjectAndUpdateIfRequired, this replaces the GameData reference,
		// then applies the same version upgrades.
		GameData = saveObject;

		if (GameData.Version == 0)
		{
			GameData.Version = 1;
			GameData.Revision = 0;
		}

		// Migration for 1.0 to 1.1
		if (GameData.Version == 1 && GameData.Revision == 0)
		{
			Update10to11(GameData);
		}
	}

	private GameSaveData CompareAndReturnLatestGameSavedata(GameSaveData local, GameSaveData cloud)
	{
		// When neither copy is readable, a fresh save at day 1, part 1 is used.
		if (local == null && cloud == null)
		{
			return GenerateSaveFile();
		}

		if (local == null)
		{
			return cloud;
		}
		if (cloud == null)
		{
			return local;
		}

		// The later day wins. On the same day a higher local part wins, and an equal day and part
		// goes to the cloud copy, so local and cloud both at day 3, part 2 return cloud.
		if (local.Day > cloud.Day)
		{
			return local;
		}
		if (local.Day < cloud.Day)
		{
			return cloud;
		}

		if (local.Part > cloud.Part)
		{
			return local;
		}

		return cloud;
	}
}
