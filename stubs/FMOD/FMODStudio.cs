// Stand-in for FMOD Studio's C# API (namespace FMOD.Studio): EventInstance, Bus, System and the enums the game uses; they keep their state for tests.
using System;
using System.Collections.Generic;

namespace FMOD.Studio
{
	public enum STOP_MODE
	{
		ALLOWFADEOUT
	}

	/// <summary>Numbered as FMOD numbers them.</summary>
	public enum PLAYBACK_STATE
	{
		PLAYING = 0,
		STOPPED = 2
	}

	/// <summary>The Studio system handle. No banks here: it has nothing to load.</summary>
	public struct System
	{
	}

	/// <summary>
	/// One playing (or ready) event, handed out by RuntimeManager.CreateInstance and held as a
	/// reference like the FMOD wrapper the game was written against (callers compare it with null).
	/// It keeps what the sound engine would: the event, playback state, parameters and 3D position.
	/// No audio runs, so a started event plays until stopped (or until the host calls End()).
	/// A released event is gone once it is stopped; calls on it then return ERR_INVALID_HANDLE.
	/// The internal members are the record that tests read.
	/// </summary>
	public class EventInstance
	{
		internal readonly Guid Guid;
		/// <summary>The event path, or null when the instance was made from a GUID no path was seen for.</summary>
		internal readonly string Path;
		internal PLAYBACK_STATE PlaybackState = PLAYBACK_STATE.STOPPED;
		internal int StartCount;
		internal bool Released;
		internal readonly Dictionary<string, float> Parameters = new Dictionary<string, float>();
		internal ATTRIBUTES_3D Attributes;

		internal EventInstance(Guid guid, string path)
		{
			Guid = guid;
			Path = path;
		}

		internal bool IsValid
		{
			get { return !(Released && PlaybackState == PLAYBACK_STATE.STOPPED); }
		}

		/// <summary>Host hook: the event reaches its end by itself (a one-shot or a line of dialogue finishing).</summary>
		internal void End()
		{
			PlaybackState = PLAYBACK_STATE.STOPPED;
		}

		public RESULT start()
		{
			if (!IsValid)
			{
				return RESULT.ERR_INVALID_HANDLE;
			}
			PlaybackState = PLAYBACK_STATE.PLAYING;
			StartCount++;
			return RESULT.OK;
		}

		/// <summary>ALLOWFADEOUT stops at once: there is no fade to wait for.</summary>
		public RESULT stop(STOP_MODE mode)
		{
			if (!IsValid)
			{
				return RESULT.ERR_INVALID_HANDLE;
			}
			PlaybackState = PLAYBACK_STATE.STOPPED;
			return RESULT.OK;
		}

		public RESULT release()
		{
			if (!IsValid)
			{
				return RESULT.ERR_INVALID_HANDLE;
			}
			Released = true;
			return RESULT.OK;
		}

		public RESULT setParameterValue(string name, float value)
		{
			if (!IsValid)
			{
				return RESULT.ERR_INVALID_HANDLE;
			}
			Parameters[name] = value;
			return RESULT.OK;
		}

		public RESULT getPlaybackState(out PLAYBACK_STATE state)
		{
			state = PlaybackState;
			return IsValid ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
		}

		public RESULT set3DAttributes(ATTRIBUTES_3D attributes)
		{
			if (!IsValid)
			{
				return RESULT.ERR_INVALID_HANDLE;
			}
			Attributes = attributes;
			return RESULT.OK;
		}
	}

	/// <summary>A mixer bus, one per path (RuntimeManager.GetBus); it keeps its volume.</summary>
	public class Bus
	{
		internal float Volume = 1f;

		internal Bus()
		{
		}

		public RESULT setVolume(float volume)
		{
			Volume = volume;
			return RESULT.OK;
		}
	}
}
