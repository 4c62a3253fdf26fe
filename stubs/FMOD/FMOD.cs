// Stand-in for FMOD's low-level C# wrapper (namespace FMOD): the result codes, vectors, 3D attributes and memory stats the game uses.
namespace FMOD
{
	/// <summary>What every FMOD call returns.</summary>
	public enum RESULT
	{
		OK,
		ERR_INVALID_HANDLE
	}

	/// <summary>A position in FMOD's space (Unity's axes, one unit a metre).</summary>
	public struct VECTOR
	{
		public float x;
		public float y;
		public float z;
	}

	/// <summary>Where a 3D event sounds from; the game sets only the position.</summary>
	public struct ATTRIBUTES_3D
	{
		public VECTOR position;
	}

	/// <summary>FMOD's memory statistics. No sound is mixed here, so nothing is allocated.</summary>
	public static class Memory
	{
		public static RESULT GetStats(out int currentalloced, out int maxalloced, bool blocking = true)
		{
			currentalloced = 0;
			maxalloced = 0;
			return RESULT.OK;
		}
	}
}
