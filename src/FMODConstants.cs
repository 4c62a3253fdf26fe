/// <summary>
/// Maps each FMOD Studio event, mixer bus and sound bank the game uses to a path string and a GUID,
/// in nested classes whose nesting follows the folders in each path. The only run-time state is the
/// private static Guid fields, each parsed from text once per class. A caller can use either the
/// Path constant or the matching Guid property, and both must name the same entry in the FMOD
/// Studio project. Every member is static or const, so all access goes through type names and no
/// instance is ever needed.
/// </summary>
internal sealed class FMODConstants
{
    /// <summary>
    /// Together with sealed, the private constructor stops any other code from creating or deriving
    /// from this class, so it can only act as a container for the nested groups.
    /// </summary>
    private FMODConstants() { }

    /// <summary>
    /// A lookup reads like the path itself: Events.SFX.Office.DoorCloseCleanPath holds
    /// event:/SFX/Office/DoorCloseClean, and Events.UI.MouseUpPath holds event:/UI/MouseUp.
    /// </summary>
    internal sealed class Events
    {
        /// <summary>
        /// Only the outer wrappers get a private constructor; the nested groups keep the compiler's
        /// default public one, which yields an object with nothing in it because every member is
        /// static.
        /// </summary>
        private Events() { }

        /// <summary>
        /// The four music events sit directly under event:/Music, so this group has no subgroups,
        /// unlike SFX.
        /// </summary>
        public class Music
        {
			/// <summary>
			/// Const strings are copied into each caller at compile time and cost nothing at run
			/// time. Each one must equal the event's path in the FMOD Studio project, so moving or
			/// renaming the event there means changing the string here.
			/// </summary>
			public const string EndingSongPath = "event:/Music/EndingSong";
			public const string MainTitlePath = "event:/Music/MainTitle";
			public const string PrepRoomPath = "event:/Music/PrepRoom";
			public const string Track03Path = "event:/Music/Track03";

            /// <summary>
            /// Each getter returns the Guid held in its sm_ field below. Guid is a struct, so the
            /// caller gets a copy and cannot change the stored value through it.
            /// </summary>
            public static System.Guid EndingSongGuid { get { return Music.sm_EndingSong; } }
            public static System.Guid MainTitleGuid { get { return Music.sm_MainTitle; } }
            public static System.Guid PrepRoomGuid { get { return Music.sm_PrepRoom; } }
            public static System.Guid Track03Guid { get { return Music.sm_Track03; } }

            /// <summary>
            /// Static initializers build these with the Guid string constructor before the first
            /// Guid property of Music is read; reading only a Path constant never runs them. A
            /// string that was not a valid GUID would throw there and make the whole class
            /// unusable, not just this field.
            /// </summary>
            private static System.Guid sm_EndingSong = new System.Guid("6dfb124f-9076-4d0a-974e-270bc965c84c");
            private static System.Guid sm_MainTitle = new System.Guid("d68e02af-f459-4fb4-bab7-c89e866e7b14");
            private static System.Guid sm_PrepRoom = new System.Guid("463320c0-8251-41d5-9e28-80f44abc4fc7");
            private static System.Guid sm_Track03 = new System.Guid("d8765e5b-e6e8-4022-840e-ec4dda01c36a");
        }

        /// <summary>
        /// SFX has no events of its own, only subgroups, so every sound-effect path has the form
        /// event:/SFX/group/name.
        /// </summary>
        public class SFX
        {
			/// <summary>
			/// This group has only one event, but it still uses the three-part pattern of the
			/// bigger groups, so a second event here needs a path, a property and a field.
			/// </summary>
			public class Charlie
			{
				public const string FootstepsPath = "event:/SFX/Charlie/Footsteps";

				public static System.Guid FootstepsGuid { get { return Charlie.sm_Footsteps; } }

				private static System.Guid sm_Footsteps = new System.Guid("ce1362bd-be2c-4694-8dd4-1c9bfe61c889");
			}

			/// <summary>
			/// CremationStart, CremationLoop and CremationEnd are three separate events with their
			/// own paths and GUIDs. Nothing here links them or enforces an order, so code that
			/// plays them must address each one itself.
			/// </summary>
			public class Cremation
			{
				/// <summary>
				/// In this group the path constants are in alphabetical order of event name, and
				/// the properties and fields below follow the same order, which makes a missing
				/// partner easy to spot when an event is added.
				/// </summary>
				public const string CoffinClosePath = "event:/SFX/Cremation/CoffinClose";
				public const string CremationPath = "event:/SFX/Cremation/Cremation";
				public const string CremationDoorClosePath = "event:/SFX/Cremation/CremationDoorClose";
				public const string CremationDoorOpenPath = "event:/SFX/Cremation/CremationDoorOpen";
				public const string CremationEndPath = "event:/SFX/Cremation/CremationEnd";
				public const string CremationLoopPath = "event:/SFX/Cremation/CremationLoop";
				public const string CremationStartPath = "event:/SFX/Cremation/CremationStart";
				public const string PlaceIDTagPath = "event:/SFX/Cremation/PlaceIDTag";
				public const string PushCoffinPath = "event:/SFX/Cremation/PushCoffin";
				public const string RemoveItemBodyPath = "event:/SFX/Cremation/RemoveItemBody";
				public const string SweepAshesPath = "event:/SFX/Cremation/SweepAshes";

				/// <summary>
				/// The sm_ fields are private, so these getters are the only way to read a GUID
				/// from outside the group.
				/// </summary>
				public static System.Guid CoffinCloseGuid { get { return Cremation.sm_CoffinClose; } }
				public static System.Guid CremationGuid { get { return Cremation.sm_Cremation; } }
				public static System.Guid CremationDoorCloseGuid { get { return Cremation.sm_CremationDoorClose; } }
				public static System.Guid CremationDoorOpenGuid { get { return Cremation.sm_CremationDoorOpen; } }
				public static System.Guid CremationEndGuid { get { return Cremation.sm_CremationEnd; } }
				public static System.Guid CremationLoopGuid { get { return Cremation.sm_CremationLoop; } }
				public static System.Guid CremationStartGuid { get { return Cremation.sm_CremationStart; } }
				public static System.Guid PlaceIDTagGuid { get { return Cremation.sm_PlaceIDTag; } }
				public static System.Guid PushCoffinGuid { get { return Cremation.sm_PushCoffin; } }
				public static System.Guid RemoveItemBodyGuid { get { return Cremation.sm_RemoveItemBody; } }
				public static System.Guid SweepAshesGuid { get { return Cremation.sm_SweepAshes; } }

				/// <summary>
				/// Each GUID must be the one the FMOD Studio project gave the event named by the
				/// matching Path constant; nothing in this file checks that the two agree.
				/// </summary>
				private static System.Guid sm_CoffinClose = new System.Guid("c819d7d3-8e90-446e-8ca6-531b0c248e1c");
				private static System.Guid sm_Cremation = new System.Guid("32ede24e-91ae-4e92-a327-aaeffc2c2fea");
				private static System.Guid sm_CremationDoorClose = new System.Guid("e9de0d77-8eb6-4571-8db3-df33e3eb3e43");
				private static System.Guid sm_CremationDoorOpen = new System.Guid("340c2c82-7951-4d83-a35a-c7baff3d364c");
				private static System.Guid sm_CremationEnd = new System.Guid("673abffe-6ffd-4f10-8308-13b7985205f3");
				private static System.Guid sm_CremationLoop = new System.Guid("8a787285-219a-4f27-ac81-b2353c46ab01");
				private static System.Guid sm_CremationStart = new System.Guid("11af85b1-f896-43ab-aa54-17ea4b76ca6b");
				private static System.Guid sm_PlaceIDTag = new System.Guid("e6132a82-2dbf-40b5-a350-ff722ae895f1");
				private static System.Guid sm_PushCoffin = new System.Guid("28a2ef45-a1cf-464e-b501-9712f4f5f7e9");
				private static System.Guid sm_RemoveItemBody = new System.Guid("45de5891-c6b6-4b73-a28d-aa3f809276bd");
				private static System.Guid sm_SweepAshes = new System.Guid("0e71dd0e-e64c-40d9-bc50-7b5e69d70a4e");
			}

			/// <summary>
			/// These events sit in their own event:/SFX/Cremulator folder, not under Cremation, so
			/// each one must be reached through this group; a path built with the other group name
			/// would name no event.
			/// </summary>
			public class Cremulator
			{
				public const string BonesDropPath = "event:/SFX/Cremulator/BonesDrop";
				public const string CremulatorStartRunStopPath = "event:/SFX/Cremulator/CremulatorStartRunStop";
				public const string LidOnUrnPath = "event:/SFX/Cremulator/LidOnUrn";
				public const string PlaceUrnPath = "event:/SFX/Cremulator/PlaceUrn";
				public const string PourAshPath = "event:/SFX/Cremulator/PourAsh";

				/// <summary>
				/// Reading one of these getters initializes only Cremulator; each group's GUIDs are
				/// parsed on their own, when that group's GUIDs are first needed.
				/// </summary>
				public static System.Guid BonesDropGuid { get { return Cremulator.sm_BonesDrop; } }
				public static System.Guid CremulatorStartRunStopGuid { get { return Cremulator.sm_CremulatorStartRunStop; } }
				public static System.Guid LidOnUrnGuid { get { return Cremulator.sm_LidOnUrn; } }
				public static System.Guid PlaceUrnGuid { get { return Cremulator.sm_PlaceUrn; } }
				public static System.Guid PourAshGuid { get { return Cremulator.sm_PourAsh; } }

				private static System.Guid sm_BonesDrop = new System.Guid("8fb28168-3206-412e-83d6-56edf2a807a0");
				private static System.Guid sm_CremulatorStartRunStop = new System.Guid("386a83e9-9895-4457-8d07-322ecc03f9ba");
				private static System.Guid sm_LidOnUrn = new System.Guid("6fa57a3d-b0c0-43ba-9e76-da56840ae5cd");
				private static System.Guid sm_PlaceUrn = new System.Guid("62be0589-187f-4e28-834b-ed18c40fc40d");
				private static System.Guid sm_PourAsh = new System.Guid("fe7f5973-16e7-46f7-b356-477bdb782bcd");
			}

			/// <summary>
			/// This is the largest group, with 33 events. Most tools have a Grab, Drop and Loop
			/// set; for example Razor has RazorGrab, RazorDrop and RazorLoop. Some tools have only
			/// part of a set: Forceps has only ForcepsGrab, and Cannula has Grab, Insert and Loop.
			/// </summary>
			public class Embalming
			{
				/// <summary>
				/// Because these are const, they can appear in attribute arguments and switch case
				/// labels, which a static Guid property cannot.
				/// </summary>
				public const string CannulaGrabPath = "event:/SFX/Embalming/CannulaGrab";
				public const string CannulaInsertPath = "event:/SFX/Embalming/CannulaInsert";
				public const string CannulaLoopPath = "event:/SFX/Embalming/CannulaLoop";
				public const string ClampArteryPath = "event:/SFX/Embalming/ClampArtery";
				public const string ConnectEmbalmingMachinePath = "event:/SFX/Embalming/ConnectEmbalmingMachine";
				public const string CottonBallGrabPath = "event:/SFX/Embalming/CottonBallGrab";
				public const string CottonBallUsePath = "event:/SFX/Embalming/CottonBallUse";
				public const string EmbalmingMachinePath = "event:/SFX/Embalming/EmbalmingMachine";
				public const string ForcepsGrabPath = "event:/SFX/Embalming/ForcepsGrab";
				public const string GlueDropPath = "event:/SFX/Embalming/GlueDrop";
				public const string GlueGrabPath = "event:/SFX/Embalming/GlueGrab";
				public const string GlueLoopPath = "event:/SFX/Embalming/GlueLoop";
				public const string LotionDropPath = "event:/SFX/Embalming/LotionDrop";
				public const string LotionGrabPath = "event:/SFX/Embalming/LotionGrab";
				public const string MassageLoopPath = "event:/SFX/Embalming/MassageLoop";
				public const string MoisterizeLoopPath = "event:/SFX/Embalming/MoisterizeLoop";
				public const string RazorDropPath = "event:/SFX/Embalming/RazorDrop";
				public const string RazorGrabPath = "event:/SFX/Embalming/RazorGrab";
				public const string RazorLoopPath = "event:/SFX/Embalming/RazorLoop";
				public const string ScalpelDropPath = "event:/SFX/Embalming/ScalpelDrop";
				public const string ScalpelGrabPath = "event:/SFX/Embalming/ScalpelGrab";
				public const string ScalpelLoopPath = "event:/SFX/Embalming/ScalpelLoop";
				public const string SewNeedleDropPath = "event:/SFX/Embalming/SewNeedleDrop";
				public const string SewNeedleGrabPath = "event:/SFX/Embalming/SewNeedleGrab";
				public const string SewNeedleLoopPath = "event:/SFX/Embalming/SewNeedleLoop";
				public const string SpongeDropPath = "event:/SFX/Embalming/SpongeDrop";
				public const string SpongeGrabPath = "event:/SFX/Embalming/SpongeGrab";
				public const string SpongeLoopPath = "event:/SFX/Embalming/SpongeLoop";
				public const string TouchBodyPath = "event:/SFX/Embalming/TouchBody";
				public const string TrocarGrabPath = "event:/SFX/Embalming/TrocarGrab";
				public const string TrocarInsertPath = "event:/SFX/Embalming/TrocarInsert";
				public const string TubeGrabPath = "event:/SFX/Embalming/TubeGrab";
				public const string TubeInsertPath = "event:/SFX/Embalming/TubeInsert";

				/// <summary>
				/// Every getter is a one-line wrapper that must name its own sm_ field. A getter
				/// that returned a neighbour's field would still compile, and the wrong event's
				/// GUID would then reach the caller.
				/// </summary>
				public static System.Guid CannulaGrabGuid { get { return Embalming.sm_CannulaGrab; } }
				public static System.Guid CannulaInsertGuid { get { return Embalming.sm_CannulaInsert; } }
				public static System.Guid CannulaLoopGuid { get { return Embalming.sm_CannulaLoop; } }
				public static System.Guid ClampArteryGuid { get { return Embalming.sm_ClampArtery; } }
				public static System.Guid ConnectEmbalmingMachineGuid { get { return Embalming.sm_ConnectEmbalmingMachine; } }
				public static System.Guid CottonBallGrabGuid { get { return Embalming.sm_CottonBallGrab; } }
				public static System.Guid CottonBallUseGuid { get { return Embalming.sm_CottonBallUse; } }
				public static System.Guid EmbalmingMachineGuid { get { return Embalming.sm_EmbalmingMachine; } }
				public static System.Guid ForcepsGrabGuid { get { return Embalming.sm_ForcepsGrab; } }
				public static System.Guid GlueDropGuid { get { return Embalming.sm_GlueDrop; } }
				public static System.Guid GlueGrabGuid { get { return Embalming.sm_GlueGrab; } }
				public static System.Guid GlueLoopGuid { get { return Embalming.sm_GlueLoop; } }
				public static System.Guid LotionDropGuid { get { return Embalming.sm_LotionDrop; } }
				public static System.Guid LotionGrabGuid { get { return Embalming.sm_LotionGrab; } }
				public static System.Guid MassageLoopGuid { get { return Embalming.sm_MassageLoop; } }
				public static System.Guid MoisterizeLoopGuid { get { return Embalming.sm_MoisterizeLoop; } }
				public static System.Guid RazorDropGuid { get { return Embalming.sm_RazorDrop; } }
				public static System.Guid RazorGrabGuid { get { return Embalming.sm_RazorGrab; } }
				public static System.Guid RazorLoopGuid { get { return Embalming.sm_RazorLoop; } }
				public static System.Guid ScalpelDropGuid { get { return Embalming.sm_ScalpelDrop; } }
				public static System.Guid ScalpelGrabGuid { get { return Embalming.sm_ScalpelGrab; } }
				public static System.Guid ScalpelLoopGuid { get { return Embalming.sm_ScalpelLoop; } }
				public static System.Guid SewNeedleDropGuid { get { return Embalming.sm_SewNeedleDrop; } }
				public static System.Guid SewNeedleGrabGuid { get { return Embalming.sm_SewNeedleGrab; } }
				public static System.Guid SewNeedleLoopGuid { get { return Embalming.sm_SewNeedleLoop; } }
				public static System.Guid SpongeDropGuid { get { return Embalming.sm_SpongeDrop; } }
				public static System.Guid SpongeGrabGuid { get { return Embalming.sm_SpongeGrab; } }
				public static System.Guid SpongeLoopGuid { get { return Embalming.sm_SpongeLoop; } }
				public static System.Guid TouchBodyGuid { get { return Embalming.sm_TouchBody; } }
				public static System.Guid TrocarGrabGuid { get { return Embalming.sm_TrocarGrab; } }
				public static System.Guid TrocarInsertGuid { get { return Embalming.sm_TrocarInsert; } }
				public static System.Guid TubeGrabGuid { get { return Embalming.sm_TubeGrab; } }
				public static System.Guid TubeInsertGuid { get { return Embalming.sm_TubeInsert; } }

				/// <summary>
				/// All 33 GUIDs are parsed together when Embalming is initialized. This cost is
				/// paid once per application domain, because static fields keep their values
				/// afterwards.
				/// </summary>
				private static System.Guid sm_CannulaGrab = new System.Guid("c656f701-b0b3-4f6c-af7e-3ade7e01ffbd");
				private static System.Guid sm_CannulaInsert = new System.Guid("0dc18149-6bbb-490b-a7d5-34bf7b6e6736");
				private static System.Guid sm_CannulaLoop = new System.Guid("891ad827-0722-4efd-9566-e5dfb5a14000");
				private static System.Guid sm_ClampArtery = new System.Guid("3a3a8347-0f22-423f-8b62-0f5c9503e646");
				private static System.Guid sm_ConnectEmbalmingMachine = new System.Guid("2542a99b-7f14-48aa-81d4-bababbbcab53");
				private static System.Guid sm_CottonBallGrab = new System.Guid("b1794342-42e3-4280-83e9-1566da17241c");
				private static System.Guid sm_CottonBallUse = new System.Guid("d7d0628e-309e-4b25-8dcd-b0ac2e34a7d4");
				private static System.Guid sm_EmbalmingMachine = new System.Guid("f4c218a6-ef0a-4328-bf7b-2f487b031612");
				private static System.Guid sm_ForcepsGrab = new System.Guid("d00cac51-e323-4e02-b11b-d8697a7cd062");
				private static System.Guid sm_GlueDrop = new System.Guid("eb0201fe-1073-47c4-9e1f-23248ba12c98");
				private static System.Guid sm_GlueGrab = new System.Guid("eba4a73e-8229-4e9e-9d27-421ceef39ef6");
				private static System.Guid sm_GlueLoop = new System.Guid("ba3d6bcd-d897-4f94-8785-724270f8394c");
				private static System.Guid sm_LotionDrop = new System.Guid("ad9053d4-b97f-4213-82e0-50d80e3af271");
				private static System.Guid sm_LotionGrab = new System.Guid("c6cc73f3-c56a-4583-b3d2-01209913e537");
				private static System.Guid sm_MassageLoop = new System.Guid("47f6253b-f2e8-467e-9aa6-d33e4ecb6e18");
				private static System.Guid sm_MoisterizeLoop = new System.Guid("20887342-4b4f-47cc-8308-5f374d057dd2");
				private static System.Guid sm_RazorDrop = new System.Guid("569de61f-f631-497d-acf0-b05379676486");
				private static System.Guid sm_RazorGrab = new System.Guid("0cfab874-52af-45be-97f2-89804017e3db");
				private static System.Guid sm_RazorLoop = new System.Guid("b187d4f7-1374-4a97-aa2d-4472768fc4f1");
				private static System.Guid sm_ScalpelDrop = new System.Guid("0a9c81bd-2cc9-44f8-a2b0-400f9643e47d");
				private static System.Guid sm_ScalpelGrab = new System.Guid("b1a9f09b-e49b-4cc2-a0e1-e9fa5b4d26bb");
				private static System.Guid sm_ScalpelLoop = new System.Guid("9f9c4ff2-4d86-4d2f-bef4-09f4a1840b05");
				private static System.Guid sm_SewNeedleDrop = new System.Guid("a29a6245-bf0f-42a7-966e-0f1a5efc4f90");
				private static System.Guid sm_SewNeedleGrab = new System.Guid("6d05a750-8703-44f6-9572-fab6fd0fd00b");
				private static System.Guid sm_SewNeedleLoop = new System.Guid("266ed6a3-05d5-42ca-b674-e2d7c7c716c9");
				private static System.Guid sm_SpongeDrop = new System.Guid("ce61fa4f-cd44-4e29-bc85-93d8564b48cf");
				private static System.Guid sm_SpongeGrab = new System.Guid("ddb0934d-4f96-4b58-a2df-b88a779337fc");
				private static System.Guid sm_SpongeLoop = new System.Guid("cd77f697-df0a-430a-98bf-88baaedb3c34");
				private static System.Guid sm_TouchBody = new System.Guid("0e673044-a114-442e-b01c-f78668e56283");
				private static System.Guid sm_TrocarGrab = new System.Guid("624e14f0-af7a-46ca-8538-8bb529a34c7f");
				private static System.Guid sm_TrocarInsert = new System.Guid("84cf7e2f-4d15-4095-9c9e-67c73553556c");
				private static System.Guid sm_TubeGrab = new System.Guid("662fe4e1-d8da-4954-bfe6-3472f9afc152");
				private static System.Guid sm_TubeInsert = new System.Guid("fc3ed7ef-8597-4653-9b55-5e3b4714f372");
			}

			/// <summary>
			/// Crowd babble comes in two levels, High and Low, each in three moods, Happy, Neutral
			/// and Sad, which gives six events. Code that has a level and a mood picks one of them;
			/// for example Low with Sad gives LowBabbleSadPath, which is
			/// event:/SFX/Funeral/LowBabbleSad.
			/// </summary>
			public class Funeral
			{
				/// <summary>
				/// This group is not in alphabetical order, since Gameboy comes last; the
				/// properties and fields below use this same order.
				/// </summary>
				public const string FuneralOutdoorLoopPath = "event:/SFX/Funeral/FuneralOutdoorLoop";
				public const string HighBabbleHappyPath = "event:/SFX/Funeral/HighBabbleHappy";
				public const string HighBabbleNeutralPath = "event:/SFX/Funeral/HighBabbleNeutral";
				public const string HighBabbleSadPath = "event:/SFX/Funeral/HighBabbleSad";
				public const string LowBabbleHappyPath = "event:/SFX/Funeral/LowBabbleHappy";
				public const string LowBabbleNeutralPath = "event:/SFX/Funeral/LowBabbleNeutral";
				public const string LowBabbleSadPath = "event:/SFX/Funeral/LowBabbleSad";
				public const string GameboyPath = "event:/SFX/Funeral/Gameboy";

				public static System.Guid FuneralOutdoorLoopGuid { get { return Funeral.sm_FuneralOutdoorLoop; } }
				public static System.Guid HighBabbleHappyGuid { get { return Funeral.sm_HighBabbleHappy; } }
				public static System.Guid HighBabbleNeutralGuid { get { return Funeral.sm_HighBabbleNeutral; } }
				public static System.Guid HighBabbleSadGuid { get { return Funeral.sm_HighBabbleSad; } }
				public static System.Guid LowBabbleHappyGuid { get { return Funeral.sm_LowBabbleHappy; } }
				public static System.Guid LowBabbleNeutralGuid { get { return Funeral.sm_LowBabbleNeutral; } }
				public static System.Guid LowBabbleSadGuid { get { return Funeral.sm_LowBabbleSad; } }
				public static System.Guid GameboyGuid { get { return Funeral.sm_Gameboy; } }

				/// <summary>
				/// The shared stem of a field, its property and its path constant (sm_Gameboy,
				/// GameboyGuid, GameboyPath) is the only link between the three, and the compiler
				/// does not check it.
				/// </summary>
				private static System.Guid sm_FuneralOutdoorLoop = new System.Guid("1f2a4f26-1e36-4a70-ab11-39bb572ee05e");
				private static System.Guid sm_HighBabbleHappy = new System.Guid("a37bbc29-aa99-4d92-bff1-d4a0c831d7dd");
				private static System.Guid sm_HighBabbleNeutral = new System.Guid("bb807aea-da7f-4b13-bb7a-62978cb220b1");
				private static System.Guid sm_HighBabbleSad = new System.Guid("2c14abd9-1031-4ff0-b9c9-40e01053047c");
				private static System.Guid sm_LowBabbleHappy = new System.Guid("d06729b8-daca-47b3-9517-6e0bfce28be1");
				private static System.Guid sm_LowBabbleNeutral = new System.Guid("f22fe490-fe1a-4f97-affe-e96983b20200");
				private static System.Guid sm_LowBabbleSad = new System.Guid("8b3d671c-9ca8-4bac-b5c6-33e9c1c67271");
				private static System.Guid sm_Gameboy = new System.Guid("7c795c69-218f-4f9b-a073-4a61510bfbe8");
			}

			/// <summary>
			/// Door sounds are split by variant as well as action: there is a clean close, a clean
			/// open and a squeaking open, but no squeaking close to pair with the squeaking open.
			/// </summary>
			public class Office
			{
				public const string DoorCloseCleanPath = "event:/SFX/Office/DoorCloseClean";
				public const string DoorOpenCleanPath = "event:/SFX/Office/DoorOpenClean";
				public const string DoorOpenSqueakPath = "event:/SFX/Office/DoorOpenSqueak";
				public const string SitDownChairPath = "event:/SFX/Office/SitDownChair";

				public static System.Guid DoorCloseCleanGuid { get { return Office.sm_DoorCloseClean; } }
				public static System.Guid DoorOpenCleanGuid { get { return Office.sm_DoorOpenClean; } }
				public static System.Guid DoorOpenSqueakGuid { get { return Office.sm_DoorOpenSqueak; } }
				public static System.Guid SitDownChairGuid { get { return Office.sm_SitDownChair; } }

				private static System.Guid sm_DoorCloseClean = new System.Guid("c8169a5b-56cc-4254-888d-74eb506ff7e6");
				private static System.Guid sm_DoorOpenClean = new System.Guid("f23126c4-be5d-49b9-94c4-11a1fe385137");
				private static System.Guid sm_DoorOpenSqueak = new System.Guid("42eeea92-fe5a-445f-bf5f-3d2ce3ffaf63");
				private static System.Guid sm_SitDownChair = new System.Guid("79482de6-043f-4bc6-9be6-21752dc0d7b0");
			}
        }

        /// <summary>
        /// UI sits directly under Events beside Music and SFX, so, like Music, its paths begin
        /// event:/UI with no subgroup.
        /// </summary>
        public class UI
        {
			/// <summary>
			/// Mouse press and release are separate events, so a click that should sound on both
			/// must play MouseDown and then MouseUp.
			/// </summary>
			public const string EmailNotificationPath = "event:/UI/EmailNotification";
			public const string EmailSentPath = "event:/UI/EmailSent";
			public const string MouseDownPath = "event:/UI/MouseDown";
			public const string MouseUpPath = "event:/UI/MouseUp";

            public static System.Guid EmailNotificationGuid { get { return UI.sm_EmailNotification; } }
            public static System.Guid EmailSentGuid { get { return UI.sm_EmailSent; } }
            public static System.Guid MouseDownGuid { get { return UI.sm_MouseDown; } }
            public static System.Guid MouseUpGuid { get { return UI.sm_MouseUp; } }

            private static System.Guid sm_EmailNotification = new System.Guid("d6e2a6e1-d735-4e75-9c3a-847fc61ad750");
            private static System.Guid sm_EmailSent = new System.Guid("e6ce918b-b0ac-47d2-aa21-d6943f2a66e2");
            private static System.Guid sm_MouseDown = new System.Guid("24a50c1a-4ea8-47a7-a04c-44fffcbc385f");
            private static System.Guid sm_MouseUp = new System.Guid("2785e6e0-5893-42e7-8f51-b7400b431f7c");
        }
    }

    /// <summary>
    /// Buses use the bus:/ prefix instead of event:/. Top-level buses are members of Busses itself.
    /// A bus with children also gets a nested class of the same name for them, so UserMusic appears
    /// both as UserMusicPath here and as the class UserMusic below.
    /// </summary>
    internal sealed class Busses
    {
		/// <summary>
		/// bus:/ on its own names the master bus, and every other bus path here extends it. In the
		/// FMOD mixer, a change on a parent bus, such as its volume, also affects what its child
		/// buses carry.
		/// </summary>
		public const string MasterPath = "bus:/";
		public const string UserMusicPath = "bus:/UserMusic";
		public const string UserSFXPath = "bus:/UserSFX";
		/// <summary>
		/// Reverb has no nested class because no child bus is listed under it.
		/// </summary>
		public const string ReverbPath = "bus:/Reverb";

		private Busses() { }

		public static System.Guid MasterGuid { get { return Busses.sm_Master; } }
		public static System.Guid UserMusicGuid { get { return Busses.sm_UserMusic; } }
		public static System.Guid UserSFXGuid { get { return Busses.sm_UserSFX; } }
		public static System.Guid ReverbGuid { get { return Busses.sm_Reverb; } }

		/// <summary>
		/// These are initialized together the first time Busses is asked for a GUID. The nested
		/// UserMusic and UserSFX classes have their own static initialization, which this does not
		/// trigger.
		/// </summary>
		private static System.Guid sm_Master = new System.Guid("3cdd6ce3-2eb9-4755-9b0f-74b5e0e785aa");
		private static System.Guid sm_UserMusic = new System.Guid("f43d416f-4d4e-456e-ac7f-aaa37ad4c0ba");
		private static System.Guid sm_UserSFX = new System.Guid("1f8da540-2c4d-4a45-aefa-85be49299b43");
		private static System.Guid sm_Reverb = new System.Guid("ab0c2f2b-40bd-423e-b151-3f1a8ede6976");

        /// <summary>
        /// Each child path repeats its parent's path and adds one segment: MusicPath is
        /// UserMusicPath plus /Music.
        /// </summary>
        public class UserMusic
        {
			public const string MusicPath = "bus:/UserMusic/Music";


            public static System.Guid MusicGuid { get { return UserMusic.sm_Music; } }


            private static System.Guid sm_Music = new System.Guid("24370bf7-d3da-401e-962d-73a5e699c1da");
        }

        /// <summary>
        /// The two child buses share their names, SFX and UI, with event groups. These constants
        /// are bus paths, not event paths, so they cannot be used to play a sound.
        /// </summary>
        public class UserSFX
        {
			public const string SFXPath = "bus:/UserSFX/SFX";
			public const string UIPath = "bus:/UserSFX/UI";


            public static System.Guid SFXGuid { get { return UserSFX.sm_SFX; } }
            public static System.Guid UIGuid { get { return UserSFX.sm_UI; } }


            private static System.Guid sm_SFX = new System.Guid("2a2eee31-3efe-4dc8-b2a6-860544715de4");
            private static System.Guid sm_UI = new System.Guid("54bc3e55-6c97-4bb5-9fae-cfff1ed4cb34");
        }
    }

    /// <summary>
    /// Banks use the bank:/ prefix. An FMOD event or bus can be used only after the bank that holds
    /// it has been loaded.
    /// </summary>
    internal sealed class Banks
    {
		public const string MusicPath = "bank:/Music";
		public const string SFXPath = "bank:/SFX";
		/// <summary>
		/// The space in Master Bank is part of the name and must stay in the string.
		/// </summary>
		public const string MasterBankPath = "bank:/Master Bank";

		private Banks() { }

		public static System.Guid MusicGuid { get { return Banks.sm_Music; } }
		public static System.Guid SFXGuid { get { return Banks.sm_SFX; } }
		public static System.Guid MasterBankGuid { get { return Banks.sm_MasterBank; } }

		/// <summary>
		/// These GUIDs must match the ids the FMOD Studio project gave the banks. A mismatch still
		/// compiles, and shows only when a lookup by GUID finds nothing.
		/// </summary>
		private static System.Guid sm_Music = new System.Guid("13cc81d0-4d27-40a7-b956-04068fc9184b");
		private static System.Guid sm_SFX = new System.Guid("7a9586bc-a9e0-4af1-a455-4e22635e9ff5");
		private static System.Guid sm_MasterBank = new System.Guid("58c0a4c0-e2e3-49ea-8071-1e293ff52a9d");
    }
}
