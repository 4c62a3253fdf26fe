// Stand-in for Unity's LayerMask: layer numbers and masks by name, the names read from the game's settings (Resources/Layers.json beside the build).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public struct LayerMask
	{
		private static string[] sm_names;

		/// <summary>The 32 layer names; unnamed layers are empty.</summary>
		private static string[] Names
		{
			get
			{
				if (sm_names != null) return sm_names;
				string[] names = new string[32];
				for (int i = 0; i < names.Length; i++)
				{
					names[i] = string.Empty;
				}
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Layers.json");
				if (File.Exists(file))
				{
					foreach (KeyValuePair<int, string> layer in JsonConvert.DeserializeObject<Dictionary<int, string>>(File.ReadAllText(file)))
					{
						names[layer.Key] = layer.Value ?? string.Empty;
					}
				}
				else
				{
					Debug.LogError("Layer settings not found: " + file);
				}
				sm_names = names;
				return sm_names;
			}
		}

		/// <summary>The layer's index, or -1 when no layer has that name.</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			return Array.IndexOf(Names, layerName);
		}

		/// <summary>The mask of the named layers; unknown names add nothing.</summary>
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string layerName in layerNames)
			{
				int layer = NameToLayer(layerName);
				if (layer >= 0) mask |= 1 << layer;
			}
			return mask;
		}
	}
}
