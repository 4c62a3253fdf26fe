// Stand-in for FMOD's Unity integration (namespace FMODUnity): RuntimeManager, RuntimeUtils, StudioListener and [EventRef]; no banks, ready at once.
// Stand-in only: RuntimeManager.Instances (every event instance made, in order) and RuntimeManager.Buses are
// the record tests read, and Host.Reset() clears it.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using FMOD.Studio;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]
[assembly: InternalsVisibleTo("Example")]

namespace FMODUnity
{
	/// <summary>Marks a string field that holds an FMOD event path.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class EventRefAttribute : Attribute
	{
	}

	/// <summary>The FMOD listener; its position is its transform's.</summary>
	public class StudioListener : MonoBehaviour
	{
	}

	public static class RuntimeUtils
	{
		public static FMOD.VECTOR ToFMODVector(this Vector3 vec)
		{
			return new FMOD.VECTOR { x = vec.x, y = vec.y, z = vec.z };
		}

		/// <summary>A 2D position (a Rigidbody2D's) sounds at z = 0.</summary>
		public static FMOD.VECTOR ToFMODVector(this Vector2 vec)
		{
			return new FMOD.VECTOR { x = vec.x, y = vec.y, z = 0f };
		}
	}

	/// <summary>
	/// Every path names an event. A path in the strings bank (Bank, which the host loads and a reset
	/// keeps) has the bank's GUID, any other an MD5 of its path; the path is remembered, so an instance
	/// made by GUID knows its path; a GUID neither in the bank nor seen as a path leaves Path null.
	/// </summary>
	public static class RuntimeManager
	{
		internal static readonly List<EventInstance> Instances = new List<EventInstance>();
		internal static readonly Dictionary<string, Bus> Buses = new Dictionary<string, Bus>();
		private static readonly Dictionary<Guid, string> s_paths = new Dictionary<Guid, string>();
		internal static readonly Dictionary<string, Guid> Bank = new Dictionary<string, Guid>();

		static RuntimeManager()
		{
			UnityEngine.Engine.Reset += Reset;
		}

		public static bool IsInitialized
		{
			get { return true; }
		}

		public static FMOD.Studio.System StudioSystem
		{
			get { return new FMOD.Studio.System(); }
		}

		public static bool AnyBankLoading()
		{
			return false;
		}

		public static Guid PathToGUID(string path)
		{
			path = path ?? string.Empty;
			Guid guid;
			if (!Bank.TryGetValue(path, out guid))
			{
				guid = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(path)));
			}
			s_paths[guid] = path;
			return guid;
		}

		public static EventInstance CreateInstance(string path)
		{
			return CreateInstance(PathToGUID(path));
		}

		public static EventInstance CreateInstance(Guid guid)
		{
			string path;
			if (!s_paths.TryGetValue(guid, out path))
			{
				foreach (KeyValuePair<string, Guid> entry in Bank)
				{
					if (entry.Value == guid) path = entry.Key;
				}
			}
			EventInstance instance = new EventInstance(guid, path);
			Instances.Add(instance);
			return instance;
		}

		public static void PlayOneShot(string path, Vector3 position = new Vector3())
		{
			PlayOneShot(PathToGUID(path), position);
		}

		public static void PlayOneShot(Guid guid, Vector3 position = new Vector3())
		{
			EventInstance instance = CreateInstance(guid);
			instance.set3DAttributes(new FMOD.ATTRIBUTES_3D { position = position.ToFMODVector() });
			instance.start();
			instance.release();
		}

		public static Bus GetBus(string path)
		{
			Bus bus;
			if (!Buses.TryGetValue(path, out bus))
			{
				bus = new Bus();
				Buses.Add(path, bus);
			}
			return bus;
		}

		/// <summary>Host hook: forgets every instance, bus and path, as a fresh start of the game would.</summary>
		internal static void Reset()
		{
			Instances.Clear();
			Buses.Clear();
			s_paths.Clear();
		}
	}
}
