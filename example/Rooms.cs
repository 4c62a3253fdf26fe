using System.Collections.Generic;
using System.Linq;
using SoldeNix;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Makes the rooms (PrepRoom, NewOffice) with a RoomController whose prefabs carry what it looks up, their
/// additive "&lt;room&gt;_&lt;day&gt;-&lt;part&gt;" scenes, and the ViewingRoom scene a Doorway loads. The prep room
/// lies around the origin and the viewing room around ViewingRoomCentre; the cameras look straight down.
/// </summary>
public static class Rooms
{
	public const string Prep = "PrepRoomInteractive", View = "ViewingRoomInteractive";
	public const float CameraHeight = 10f;
	public const string PastorSound = "event:/Dialogue/Pastor", BellSound = "event:/SFX/Bell", RadioSound = "event:/SFX/Radio", TuneSound = "event:/SFX/RadioTune";
	public static readonly Vector3 ViewingRoomCentre = new Vector3(20f, 0f, 0f);
	public static readonly Vector3 ChapelCameraPosition = new Vector3(0f, CameraHeight, -12f);
	/// <summary>The NPCs the save manager's lists hold, in the order the viewing room places them.</summary>
	public static readonly string[] Npcs = { "Npc_Aunt", "Npc_Pastor" };

	public static void Register()
	{
		Host.RegisterScene("PrepRoom", () => MakeRoom());
		Host.RegisterScene("NewOffice", () => MakeRoom(FireFmodMusicEventOnStart.Track.Track04));
		Host.RegisterScene("ViewingRoom", () => Solid("Chapel", ChapelCameraPosition - Vector3.up * CameraHeight, null));
		for (int day = 1; day <= 9; day++)
		{
			for (int part = 1; part <= 6; part++)
			{
				int d = day, p = part;
				Host.RegisterScene((day == 9 ? "NewOffice_" : "PrepRoom_") + day + "-" + part, () => MakeRoomPart(d, p));
			}
		}
	}

	/// <summary>What the manager prefabs hold for the rooms: the Doorway's scene data with its camera
	/// position, and the NPCs to meet for "Chatty Charlie".</summary>
	public static void ListRoomData(ManagerLocator locator)
	{
		List<SceneData> scenes = locator.SceneManagerObject.SceneList;
		scenes[scenes.FindIndex(s => s.SceneName == "ViewingRoom")] = Host.Asset<MSSceneData>(data =>
		{
			data.name = data.SceneName = "ViewingRoom";
			data.CameraPosition = ChapelCameraPosition;
		});
		NpcHashLists npcs = locator.SaveManagerObject.NpcLists;
		Boot.Set(npcs, "m_nonSuicideNpcHashList", Npcs.Select(n => n.GetHashCode()).ToList());
		Boot.Set(npcs, "m_suicideNpcHashList", Npcs.Select(n => n.GetHashCode()).ToList());
	}

	/// <summary>A room: its music, and its RoomController with the player, cameras, cursor, projector,
	/// camera and enter targets, door and link.</summary>
	private static void MakeRoom(FireFmodMusicEventOnStart.Track music = FireFmodMusicEventOnStart.Track.Track02)
	{
		new GameObject("Music").AddComponent<FireFmodMusicEventOnStart>().MusicTrack = music;
		GameObject go = new GameObject("RoomController");
		Transform t = go.transform;
		RoomController room = go.AddComponent<RoomController>();
		Boot.Set(room, "m_player", Host.Prefab("Player", MakePlayer).GetComponent<PlayerManager>());
		Boot.Set(room, "m_prepRoomCamera", MakeCamera("PrepRoomCamera", "PrepRoom", 1));
		Boot.Set(room, "m_viewingRoomCamera", MakeCamera("ViewingRoomCamera", "ViewingRoom", 0));
		Boot.Set(room, "m_cursor", Host.Prefab("RoomCursor").AddComponent<RoomCursor>());
		GameObject projector = Child("ClickToMoveProjector", t, Vector3.up * 0.2f);
		projector.AddComponent<Projector>().material = NewMaterial("ClickToMove");
		Boot.Set(room, "m_clickProjector", projector.AddComponent<ClickToMoveEffectController>());
		room.PrepRoomCameraTarget = Child("PrepRoomCameraTarget", t, Vector3.up * CameraHeight).transform;
		room.ViewingRoomCameraTarget = Child("ViewingRoomCameraTarget", t, ViewingRoomCentre + Vector3.up * CameraHeight).transform;
		room.ViewingRoomEnterTarget = Child("ViewingRoomEnterTarget", t, ViewingRoomCentre + Vector3.left * 4f).transform;
		room.DoorwayLink = Child("DoorwayLink", t, Vector3.right * 6f).AddComponent<OffMeshLink>();
		room.DoorwayLink.activated = false;
		room.DoorAnimator = Child("Door", t, Vector3.right * 6f).AddComponent<Animator>();
	}

	/// <summary>The player: agent and strafe controller on the root, an animated model with root motion
	/// and footsteps, and the four outfit meshes.</summary>
	private static void MakePlayer(GameObject player)
	{
		NavMeshAgent agent = player.AddComponent<NavMeshAgent>();
		agent.speed = 4f;
		agent.stoppingDistance = 0.05f;
		player.AddComponent<NavMeshAgentStrafeSetController>();
		PlayerManager manager = player.AddComponent<PlayerManager>();
		GameObject model = Child("Model", player.transform, Vector3.zero);
		model.AddComponent<Animator>();
		model.AddComponent<RootMotionController>();
		model.AddComponent<FootstepSoundController>();
		manager.PrepRoomMesh = Child("PrepRoomMesh", model.transform, Vector3.zero);
		manager.ViewingRoomMesh = Child("ViewingRoomMesh", model.transform, Vector3.zero);
		manager.EmbalmingMesh = Child("EmbalmingMesh", model.transform, Vector3.zero);
		manager.GreenMesh = Child("GreenMesh", model.transform, Vector3.zero);
	}

	private static RoomCamera MakeCamera(string name, string material, int startingAlpha)
	{
		return Host.Prefab(name, prefab =>
		{
			prefab.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
			RoomCamera camera = prefab.AddComponent<RoomCamera>();
			camera.PrepRoomMaterial = NewMaterial(material);
			camera.StartingAlpha = startingAlpha;
		}).GetComponent<RoomCamera>();
	}

	/// <summary>
	/// A day's part: save (not in part 2, which the day's answer leads to, so the station is timed), intro
	/// (placed by part), floors, and the interactives. Top row of the prep room:
	/// computer (the day's mail), cadaver (to Embalming; a part on, to CremationPrep in part 3 and the
	/// Cremulator in part 4), radio, sink (and the cremation light in part 3); bottom row: ledger, exit door
	/// (shown from part 3 on), outro, hallway, exit sign; the doorway to the viewing room on the right. The
	/// viewing room holds two NPCs, the second with sound. Day 9's outro is the last one, with vocals.
	/// </summary>
	private static void MakeRoomPart(int day, int part)
	{
		if (part != 2) new GameObject("SaveOnRoomLoad").AddComponent<SaveOnRoomLoad>();
		PlayIntroSequenceOnRoomLoad intro = Child("Intro", null, new Vector3(-3f + part * 0.5f, 0f, 0.5f)).AddComponent<PlayIntroSequenceOnRoomLoad>();
		intro.StartingAnimation = "Walk";
		intro.TransitionName = "IntroDone";
		intro.LoopTimeFromFadeIn = 1f;
		intro.DelayBeforeControl = 0.5f;
		Solid("PrepRoomFloor", Vector3.up * -0.05f, Prep).GetComponent<BoxCollider>().size = new Vector3(14f, 0.1f, 8f);
		Solid("ViewingRoomFloor", ViewingRoomCentre + Vector3.up * -0.05f, View).GetComponent<BoxCollider>().size = new Vector3(14f, 0.1f, 8f);

		Hotspot<InteractiveComputer>("Computer", new Vector3(-5f, 0f, 2.5f), Prep).Emails = DesktopScenes.Day(day);
		InteractiveCadaver cadaver = Hotspot<InteractiveCadaver>("Cadaver", new Vector3(-2.5f, 0f, 2.5f), Prep);
		cadaver.ShouldIncrementPart = part == 3 || part == 4;
		cadaver.NextScene = part == 3 ? Scenes.Scene.Cremation : part == 4 ? Scenes.Scene.Cremulator : Scenes.Scene.Embalming;
		InteractiveObject radio = Hotspot<InteractiveObject>("Radio", new Vector3(0f, 0f, 2.5f), Prep);
		radio.Animations = new[] { new InteractiveObject.AnimationCommand { AnimationController = radio.gameObject.AddComponent<Animator>(), AnimationTrigger = "Dial", Delay = 0.5f },
			new InteractiveObject.AnimationCommand { AnimationTrigger = "Listen" } };
		radio.Sounds = new[] { new InteractiveObject.SoundCommand { AudioPath = RadioSound }, new InteractiveObject.SoundCommand { AudioPath = TuneSound, ParameterName = "Station", ParameterValue = 2f } };

		GameObject exitDoor = Hotspot<InteractiveEndOFDayDoor>("ExitDoor", new Vector3(-2.5f, 0f, -2.5f), Prep).transform.parent.gameObject;
		exitDoor.SetActive(part >= 3);
		PlayAnimationOnArrival sink = Hotspot<PlayAnimationOnArrival>("Sink", new Vector3(2.5f, 0f, 2.5f), Prep);
		sink.AnimationTriggerName = "WashHands";
		sink.AnimationTime = 1.5f;
		Host.Wire(sink.OnAnimationComplete, exitDoor.GetComponentInChildren<InteractiveEndOFDayDoor>(true), "RevealExit");
		GameObject exitSign = Solid("ExitSign", new Vector3(5f, 0f, -3f), null);
		exitSign.SetActive(false);
		Hotspot<InteractiveRevealExit>("Ledger", new Vector3(-5f, 0f, -2.5f), Prep).ExitObject = exitSign;

		InteractivePlayAnimations outro = Hotspot<InteractivePlayAnimations>(day == 9 ? "Cradle" : "Hearse", Vector3.forward * -2.5f, Prep);
		outro.Animations = new[] { new InteractivePlayAnimations.AnimationCommand { AnimationTrigger = "Bow", Delay = 0.2f },
			new InteractivePlayAnimations.AnimationCommand { AnimationController = outro.gameObject.AddComponent<Animator>(), AnimationTrigger = "Close", Delay = 0.5f } };
		outro.Sounds = new[] { new InteractivePlayAnimations.SoundCommand { AudioPath = BellSound, AudioPosition = outro.transform } };
		outro.NextScene = day == 9 ? Scenes.Scene.Credits : Scenes.Scene.Preproom;
		outro.IncrementPart = day != 9;
		outro.StartVocals = day == 9;
		outro.FadeTime = 2f;
		Hotspot<Doorway>("Hallway", new Vector3(2.5f, 0f, -2.5f), Prep).SceneName = "ViewingRoom";
		Hotspot<InteractivePrepRoomDoorway>("ViewingRoomDoorway", new Vector3(5.8f, 0f, 0f), Prep);

		if (part == 3)
		{
			CremationLightController light = Solid("CremationLight", new Vector3(5f, 0f, 2.5f), null).AddComponent<CremationLightController>();
			light.MinimumAlpha = 0.2f;
			light.MaximumAlpha = 0.8f;
			light.Frequency = 2f;
		}

		Npc<InteractiveSpokenDialog>(Npcs[0], new Vector3(-2f, 0f, 2f));
		Npc<InteractiveDialogWithSound>(Npcs[1], new Vector3(2f, 0f, 2f)).SoundPath = PastorSound;
	}

	/// <summary>An NPC in the viewing room with its popup, whose Close button finishes it.</summary>
	private static T Npc<T>(string name, Vector3 offset) where T : InteractiveSpokenDialog
	{
		T npc = Hotspot<T>(name, ViewingRoomCentre + offset, View);
		npc.Popup = Host.UIObject("Popup", npc.transform.parent);
		Host.Wire(Boot.UI<Button>("Close", npc.Popup.transform).onClick, npc, "FinishedPopup");
		npc.Popup.SetActive(false);
		return npc;
	}

	/// <summary>An interactive: a root with its renderer (material named after the room) and a child
	/// hotspot on the layer with its collider and the component; a destination's target stands in front.</summary>
	private static T Hotspot<T>(string name, Vector3 position, string layer) where T : Component
	{
		GameObject root = Solid(name, position, null, (layer == View ? "View" : "Prep") + name);
		GameObject spot = Child("Hotspot", root.transform, Vector3.up * 0.5f);
		spot.layer = LayerMask.NameToLayer(layer);
		spot.AddComponent<BoxCollider>();
		T interactive = spot.AddComponent<T>();
		if (interactive is InteractiveDestination destination)
		{
			destination.TargetPoint = Child("Target", root.transform, Vector3.forward * -1f).transform;
		}
		return interactive;
	}

	/// <summary>An object with a renderer, and a box collider when it has a layer.</summary>
	private static GameObject Solid(string name, Vector3 position, string layer, string material = null)
	{
		GameObject go = Child(name, null, position);
		go.AddComponent<MeshRenderer>().material = NewMaterial(material ?? name);
		if (layer != null)
		{
			go.layer = LayerMask.NameToLayer(layer);
			go.AddComponent<BoxCollider>();
		}
		return go;
	}

	private static GameObject Child(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = localPosition;
		return go;
	}

	private static Material NewMaterial(string name)
	{
		return new Material(Shader.Find("Standard")) { name = name };
	}
}
