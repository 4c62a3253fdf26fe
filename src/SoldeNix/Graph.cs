/*
 * Shared static line-graph settings: a 1024-sample history, three channels coloured red, green and
 * blue, and a vertical range from -1 to 1.
 */
using UnityEngine;

namespace SoldeNix
{
	/// <summary>
	/// Basic line graph class, with support for multiple values per sample
	/// </summary>
	public class Graph
	{
		public const int MAX_HISTORY = 1024;
		public const int MAX_CHANNELS = 3;

		public static float YMin = -1;
		public static float YMax = 1;

		public static Channel[] channel = 
		{
		  new Channel(Color.red),
		  new Channel(Color.green),
		  new Channel(Color.blue)
		};
	}
}
