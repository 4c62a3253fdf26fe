using System;
using System.Collections.Generic;
using SoldeNix;
using UnityEngine;
using UnityEngine.UI;
using Tool = StationCursor.StationButtonType;

/// <summary>
/// Makes the Embalming, CremationPrep and Cremulator scenes and their "&lt;station&gt;_&lt;day&gt;" sequence
/// scenes. A sequence scene holds one Sequence; the builders below each add one action to it (or to a
/// SequenceCollectionSequence), on its own inactive child, with the objects the action looks up.
/// </summary>
public static class Stations
{
	public static readonly Tool[] EmbalmingTools =
	{
		Tool.Sponge, Tool.Razor, Tool.CottonBall, Tool.Eyecap, Tool.Glue, Tool.Thread, Tool.Lotion, Tool.Scalpel, Tool.Tubing, Tool.Cannula, Tool.Trocar
	};
	public static readonly Tool[] CremationTools = { Tool.Sponge, Tool.Scalpel, Tool.Forceps };
	public static readonly Tool[] CremulatorTools = { Tool.Forceps };

	public static void Register()
	{
		Host.RegisterScene(Scenes.GetSceneNameFromEnum(Scenes.Scene.Embalming), () => MakeStation<EmbalmingController>(EmbalmingTools, true));
		Host.RegisterScene(Scenes.GetSceneNameFromEnum(Scenes.Scene.Cremation), () => MakeStation<CremationViewController>(CremationTools, false));
		Host.RegisterScene(Scenes.GetSceneNameFromEnum(Scenes.Scene.Cremulator), () => MakeStation<CremulatorViewController>(CremulatorTools, false));
		for (int day = 1; day <= 9; day++)
		{
			int d = day;
			RegisterSequenceScene("Embalming_" + day, sequence =>
			{
				Plain(sequence, "Wash the body before you begin.", Tool.Sponge);
				DayAndPart(sequence, d, 3);
			});
			RegisterSequenceScene("CremationPrep_" + day, sequence => Plain(sequence, "Remove anything that cannot go into the retort.", Tool.Forceps));
			RegisterSequenceScene("Cremulator_" + day, sequence => Plain(sequence, "Collect what is left for the urn.", Tool.Forceps));
		}
		RegisterSequenceScene("Embalming_5b", sequence =>
		{
			Plain(sequence, "Take your time with this one.", Tool.Sponge);
			DayAndPart(sequence, 5, 3);
		});
	}

	/// <summary>The default day: an instruction, the tool taken, one click on the body (embalming then
	/// moves the day on to part 3).</summary>
	private static void Plain(Sequence sequence, string text, Tool tool)
	{
		Blocking(sequence, text);
		Press(sequence, tool);
		Click(sequence, tool, Vector2.zero);
	}

	/// <summary>
	/// A station: its controller with an orthographic camera, the station canvas (a button per tool,
	/// the embalming machine button, info text, a hint shown upright, tool box with its text and its place
	/// for each rotation, and the fade over them all) and
	/// the StationCursor prefab. Like every scene it carries a ManagerLocator, so the game can start here.
	/// </summary>
	private static void MakeStation<T>(Tool[] tools, bool machine) where T : StationController
	{
		Boot.MakeManagerLocator();
		Camera camera = new GameObject("StationCamera").AddComponent<Camera>();
		camera.transform.position = new Vector3(0f, 0f, -10f);
		Canvas canvas = Host.UIObject("StationCanvas").AddComponent<Canvas>();
		for (int i = 0; i < tools.Length; i++)
		{
			StationButton button = MakeButton<StationButton>(canvas.transform, tools[i], new Vector2(60f, 1020f - i * 90f));
			button.CursorTexture = new Texture2D(32, 32) { name = tools[i] + "Cursor" };
			button.CursorOffset = new Vector2(4f, 28f);
			button.PickUpEventPath = "event:/SFX/Station/PickUp";
			button.UseSoundEventPath = "event:/SFX/Station/Use" + tools[i];
			button.DropSoundEventPath = "event:/SFX/Station/Drop";
		}
		if (machine)
		{
			EmbalmingButton pump = MakeButton<EmbalmingButton>(canvas.transform, Tool.EmbalmingMachine, new Vector2(1840f, 540f));
			pump.FmodAudioEventPath = "event:/SFX/Station/EmbalmingMachine";
			pump.ButtonOn = Part<Image>("ButtonOn", pump.transform, new Vector2(30f, 30f));
			pump.ButtonOn.gameObject.SetActive(false);
			pump.Liquid = Part<Image>("Liquid", pump.transform, new Vector2(40f, 200f)).rectTransform;
		}
		Text info = Boot.Scale(Part<Text>("InfoText", canvas.transform, new Vector2(1200f, 80f)), TextScalerSettings.TextType.StationText);
		Host.UIObject("RotateHint", canvas.transform).AddComponent<EnableObjectForRotation>().Rotation = DeviceRotation.Portrait;
		GameObject toolBox = Host.UIObject("ToolBox", canvas.transform);
		toolBox.AddComponent<CanvasGroup>().alpha = 0f;
		Text toolText = Part<Text>("ToolText", toolBox.transform, new Vector2(200f, 40f));
		RepositionOnDeviceRotation placed = toolBox.AddComponent<RepositionOnDeviceRotation>();
		placed.Portrait = Host.UIObject("ToolBoxPortrait", canvas.transform).transform;
		placed.Portrait.position = new Vector3(960f, 200f, 0f);
		placed.Landscape = Host.UIObject("ToolBoxLandscape", canvas.transform).transform;
		placed.Landscape.position = new Vector3(200f, 540f, 0f);
		Image fade = Part<Image>("Fade", canvas.transform, new Vector2(1920f, 1080f));
		fade.transform.position = new Vector3(960f, 540f, 0f);
		fade.enabled = false;

		T controller = new GameObject("StationController").AddComponent<T>();
		controller.Camera = camera;
		controller.StationCanvas = canvas;
		controller.InfoText = info;
		controller.Fade = fade;
		controller.ToolBox = toolBox;
		controller.ToolText = toolText;
		controller.DebugCadaver = 1;
		Boot.Set(controller, "m_stationCursor", Host.Prefab("StationCursor").AddComponent<StationCursor>());
	}

	/// <summary>A button on the canvas: its icon is the graphic the pointer hits and names the tool.</summary>
	private static B MakeButton<B>(Transform canvas, Tool tool, Vector2 screen) where B : StationButton
	{
		Image icon = Boot.UI<Image>(tool.ToString(), canvas);
		icon.rectTransform.sizeDelta = new Vector2(80f, 80f);
		icon.transform.position = screen;
		B button = icon.gameObject.AddComponent<B>();
		button.ItemType = tool;
		return button;
	}

	/// <summary>A graphic the pointer passes through.</summary>
	private static G Part<G>(string name, Transform parent, Vector2 size) where G : Graphic
	{
		G graphic = Boot.UI<G>(name, parent);
		graphic.rectTransform.sizeDelta = size;
		graphic.raycastTarget = false;
		return graphic;
	}

	// ---- sequence scenes ------------------------------------------------------------------------

	/// <summary>Registers "&lt;station&gt;_&lt;day&gt;": a Sequence that fill gives its actions, in order.</summary>
	public static void RegisterSequenceScene(string name, Action<Sequence> fill)
	{
		Host.RegisterScene(name, () =>
		{
			Sequence sequence = new GameObject("Sequence").AddComponent<Sequence>();
			sequence.m_actions = new List<SequenceableAction>();
			fill(sequence);
		});
	}

	/// <summary>An action on its own inactive child of owner (a Sequence or a collection), listed after the ones before it.</summary>
	public static T Add<T>(Component owner) where T : SequenceableAction
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.SetParent(owner.transform, false);
		T action = go.AddComponent<T>();
		go.SetActive(false);
		if (owner is SequenceCollectionSequence collection) collection.m_actionsList.Add(action);
		else ((Sequence)owner).m_actions.Add(action);
		return action;
	}

	/// <summary>A child of the action at a world point.</summary>
	public static GameObject Place(Component action, string name, Vector2 at)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(action.transform, false);
		go.transform.position = at;
		return go;
	}

	/// <summary>A mesh with its own material, e.g. the body whose texture shows the eyes.</summary>
	public static MeshRenderer Mesh(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		MeshRenderer renderer = go.AddComponent<MeshRenderer>();
		renderer.material = new Material(Shader.Find("Sprites/Default")) { name = name };
		return renderer;
	}

	private static BoxCollider2D Zone(Component action, string name, Vector2 at, float size)
	{
		BoxCollider2D zone = Place(action, name, at).AddComponent<BoxCollider2D>();
		zone.size = new Vector2(size, size);
		zone.isTrigger = true;
		return zone;
	}

	public static StationTextPrompt Prompt(Component owner, string text)
	{
		StationTextPrompt action = Add<StationTextPrompt>(owner);
		action.PromptTextDesktop = text;
		action.PromptTextMobile = text;
		return action;
	}

	public static StationBlockingTextSequence Blocking(Component owner, params string[] prompts)
	{
		StationBlockingTextSequence action = Add<StationBlockingTextSequence>(owner);
		action.TextPromptsDesktop = new List<string>(prompts);
		action.TextPromptsMobile = new List<string>(prompts);
		return action;
	}

	public static ButtonPressSequence Press(Component owner, Tool button)
	{
		ButtonPressSequence action = Add<ButtonPressSequence>(owner);
		action.ButtonRequired = button;
		return action;
	}

	public static ClickSequence Click(Component owner, Tool tool, Vector2 at)
	{
		ClickSequence action = Add<ClickSequence>(owner);
		action.RequiredCursor = tool;
		action.ClickPosition = Place(action, "ClickPosition", at);
		return action;
	}

	public static ClickAndHoldSequence Hold(Component owner, Tool tool, Vector2 at, float seconds)
	{
		ClickAndHoldSequence action = Add<ClickAndHoldSequence>(owner);
		action.RequiredCursor = tool;
		action.ClickPosition = Place(action, "ClickPosition", at);
		action.HoldTime = seconds;
		return action;
	}

	/// <summary>Drag the item at from onto the two-unit target at to.</summary>
	public static DragItemToTriggerSequence Drag(Component owner, Tool tool, Vector2 from, Vector2 to)
	{
		DragItemToTriggerSequence action = Add<DragItemToTriggerSequence>(owner);
		action.RequiredCursor = tool;
		action.TargetObject = Place(action, "Item", from);
		action.TargetTrigger = Zone(action, "Target", to, 2f);
		action.AudioOnPickup = "event:/SFX/Station/ItemPickUp";
		action.AudioOnDrop = "event:/SFX/Station/ItemDrop";
		return action;
	}

	public static MoveObjectAcrossLineSequence Slide(Component owner, Tool tool, Vector2 from, Vector2 to)
	{
		MoveObjectAcrossLineSequence action = Add<MoveObjectAcrossLineSequence>(owner);
		action.RequiredCursor = tool;
		action.MovedObject = Place(action, "Item", from);
		action.End = Place(action, "End", to).transform;
		return action;
	}

	/// <summary>Pull the item at from (a sprite) into the trigger at to.</summary>
	public static MovePhysicsObjectToTrigger2D Pull(Component owner, Tool tool, Vector2 from, Vector2 to)
	{
		MovePhysicsObjectToTrigger2D action = Add<MovePhysicsObjectToTrigger2D>(owner);
		action.RequiredCursor = tool;
		action.PhysicsObject = Place(action, "Item", from);
		action.PhysicsObject.AddComponent<SpriteRenderer>();
		action.TargetTrigger = Zone(action, "Target", to, 1.5f);
		action.AudioOnComplete = "event:/SFX/Station/ItemPlaced";
		return action;
	}

	/// <summary>A dirt sprite at each spot.</summary>
	public static WashingSequence Wash(Component owner, params Vector2[] spots)
	{
		WashingSequence action = Add<WashingSequence>(owner);
		foreach (Vector2 spot in spots)
		{
			Place(action, "Dirt", spot).AddComponent<SpriteRenderer>();
		}
		return action;
	}

	/// <summary>A hair sprite at each spot.</summary>
	public static ShavingSequence Shave(Component owner, params Vector2[] hairs)
	{
		ShavingSequence action = Add<ShavingSequence>(owner);
		action.MinFlyDistance = 0.5f;
		action.MaxFlyDistance = 1f;
		foreach (Vector2 hair in hairs)
		{
			Place(action, "Hair", hair).AddComponent<SpriteRenderer>();
		}
		return action;
	}

	/// <summary>Eyes on the body's texture of 4 x 2 frames: left closed 1, right closed 2, both 3.</summary>
	public static EyeCappingSequence CapEyes(Component owner, MeshRenderer body, Vector2 left, Vector2 right)
	{
		EyeCappingSequence action = Add<EyeCappingSequence>(owner);
		action.BodyRenderer = body;
		action.LeftEye = Place(action, "LeftEye", left);
		action.RightEye = Place(action, "RightEye", right);
		action.LeftEyeClosedIndex = 1;
		action.RightEyeClosedIndex = 2;
		action.BothEyesClosedIndex = 3;
		action.Columns = 4;
		action.Rows = 2;
		action.RequiredCursor = Tool.Eyecap;
		return action;
	}

	/// <summary>A path of the given number of points along the line through the corners.</summary>
	public static TraceSequence Trace(Component owner, Tool tool, int points, params Vector2[] corners)
	{
		TraceSequence action = Add<TraceSequence>(owner);
		TraceablePath path = action.GetComponent<TraceablePath>();
		path.RequireCursor = tool;
		path.PathResolution = points;
		path.AccuracySize = 0.8f;
		action.GetComponent<Line>().SetSegments(Array.ConvertAll(corners, corner => (Vector3)corner));
		return action;
	}

	public static EmbalmingFluidPumpSequence Pump(Component owner, float newHeight, float seconds)
	{
		EmbalmingFluidPumpSequence action = Add<EmbalmingFluidPumpSequence>(owner);
		action.NewHeight = newHeight;
		action.PumpTime = seconds;
		action.TubeRenderer = Mesh("Tube", action.transform);
		action.DrainingRenderer = Mesh("Draining", action.transform);
		return action;
	}

	public static ClearCursorSequence ClearCursor(Component owner)
	{
		return Add<ClearCursorSequence>(owner);
	}

	public static EnableButtonSequence EnableButton(Component owner, Tool button, bool enabled)
	{
		EnableButtonSequence action = Add<EnableButtonSequence>(owner);
		action.ButtonToEnable = button;
		action.Enabled = enabled;
		return action;
	}

	public static EmbalmingMachineToggleButton MachineButton(Component owner, bool on)
	{
		EmbalmingMachineToggleButton action = Add<EmbalmingMachineToggleButton>(owner);
		action.Enabled = on;
		return action;
	}

	public static StartEmbalmingMachineSoundSequence StartMachine(Component owner)
	{
		return Add<StartEmbalmingMachineSoundSequence>(owner);
	}

	public static EndEmbalmingMachineSoundSequence EndMachine(Component owner)
	{
		return Add<EndEmbalmingMachineSoundSequence>(owner);
	}

	public static TileableUVUpdateSequence Tile(Component owner, MeshRenderer mesh, int index, int columns, int rows)
	{
		TileableUVUpdateSequence action = Add<TileableUVUpdateSequence>(owner);
		action.MeshToModify = mesh;
		action.NewIndex = index;
		action.Columns = columns;
		action.Rows = rows;
		return action;
	}

	/// <summary>Its event shows the object, as the inspector would wire it.</summary>
	public static GenericImmediateSequence Show(Component owner, GameObject shown)
	{
		GenericImmediateSequence action = Add<GenericImmediateSequence>(owner);
		Host.Wire(action.OnAction, shown, "SetActive", true);
		return action;
	}

	public static SetDayAndPartSequence DayAndPart(Component owner, int day, int part)
	{
		SetDayAndPartSequence action = Add<SetDayAndPartSequence>(owner);
		action.Day = day;
		action.Part = part;
		return action;
	}

	/// <summary>A collection whose own actions fill adds; they all start together.</summary>
	public static SequenceCollectionSequence Collection(Component owner, Action<SequenceCollectionSequence> fill)
	{
		SequenceCollectionSequence action = Add<SequenceCollectionSequence>(owner);
		fill(action);
		return action;
	}
}
