// Stand-in for Unity's Animator and AnimatorStateInfo: keeps the triggers, bools, floats and played state it is given; no animation runs (no root motion, no OnAnimatorMove).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// A trigger stays set once given (TriggerHistory lists every one in order). A played state's
	/// normalizedTime grows by one per second while the animator is enabled on an active object.
	/// </summary>
	public class Animator : Behaviour
	{
		/// <summary>Names of hashes seen, for the history; a pure function's cache, kept across resets.</summary>
		private static readonly Dictionary<int, string> sm_names = new Dictionary<int, string>();

		[NonSerialized] private readonly HashSet<int> m_triggers = new HashSet<int>();
		[NonSerialized] private readonly Dictionary<int, bool> m_bools = new Dictionary<int, bool>();
		[NonSerialized] private readonly Dictionary<int, float> m_floats = new Dictionary<int, float>();
		[NonSerialized] internal readonly List<string> TriggerHistory = new List<string>();
		[NonSerialized] private int m_stateHash;
		[NonSerialized] private float m_stateTime;

		static Animator()
		{
			Engine.EngineUpdate += AdvanceTime;
		}

		/// <summary>CRC-32 of the UTF-8 name, as an int.</summary>
		public static int StringToHash(string name)
		{
			name = name ?? string.Empty;
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int bit = 0; bit < 8; bit++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			int hash = (int)~crc;
			sm_names[hash] = name;
			return hash;
		}

		/// <summary>No animation runs, so there is never root motion.</summary>
		public Vector3 deltaPosition { get { return Vector3.zero; } }

		public void SetTrigger(string name)
		{
			SetTrigger(StringToHash(name));
		}

		public void SetTrigger(int id)
		{
			m_triggers.Add(id);
			TriggerHistory.Add(sm_names.TryGetValue(id, out string name) ? name : id.ToString());
		}

		public void SetBool(string name, bool value)
		{
			m_bools[StringToHash(name)] = value;
		}

		public void SetFloat(string name, float value)
		{
			m_floats[StringToHash(name)] = value;
		}

		public void Play(int stateNameHash)
		{
			m_stateHash = stateNameHash;
			m_stateTime = 0f;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(m_stateHash, m_stateTime);
		}

		internal bool IsTriggerSet(string name)
		{
			return m_triggers.Contains(StringToHash(name));
		}

		internal bool GetBool(string name)
		{
			return m_bools.TryGetValue(StringToHash(name), out bool value) && value;
		}

		internal float GetFloat(string name)
		{
			return m_floats.TryGetValue(StringToHash(name), out float value) ? value : 0f;
		}

		private static void AdvanceTime()
		{
			foreach (Animator animator in Engine.ActiveComponents<Animator>())
			{
				if (animator.enabled)
				{
					animator.m_stateTime += Time.deltaTime;
				}
			}
		}
	}

	public struct AnimatorStateInfo
	{
		private int m_shortNameHash;
		private float m_normalizedTime;

		internal AnimatorStateInfo(int shortNameHash, float normalizedTime)
		{
			m_shortNameHash = shortNameHash;
			m_normalizedTime = normalizedTime;
		}

		public int shortNameHash { get { return m_shortNameHash; } }
		public float normalizedTime { get { return m_normalizedTime; } }
	}
}
