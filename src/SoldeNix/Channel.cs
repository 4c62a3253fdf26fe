using UnityEngine;

namespace SoldeNix
{
	/// <summary>
	/// One line of a Graph, drawn in its colour.
	/// </summary>
	public class Channel
	{
		public Color Colour;

		public Channel(Color colour)
		{
			Colour = colour;
		}
	}
}
