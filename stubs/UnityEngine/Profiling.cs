// Stand-in for Unity's Profiler memory queries: figures from the .NET GC and this process.
using System;
using System.Diagnostics;

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		/// <summary>Bytes in use on the managed heap.</summary>
		public static uint GetMonoUsedSize() { return Clamp(GC.GetTotalMemory(false)); }

		/// <summary>Bytes the managed heap has taken.</summary>
		public static uint GetMonoHeapSize() { return Clamp(Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GC.GetTotalMemory(false))); }

		/// <summary>Bytes this process has taken in all.</summary>
		public static uint GetTotalReservedMemory()
		{
			using (Process process = Process.GetCurrentProcess())
			{
				return Clamp(process.PrivateMemorySize64);
			}
		}

		private static uint Clamp(long bytes) { return (uint)Math.Min(bytes, uint.MaxValue); }
	}
}
