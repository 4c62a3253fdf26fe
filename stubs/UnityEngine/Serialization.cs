// Stand-in for Unity's JsonUtility (Newtonsoft.Json over Unity's serialized fields), Resources.Load (JSON files shipped in Resources/) and FormerlySerializedAs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		private static readonly JsonSerializerSettings sm_settings = new JsonSerializerSettings
		{
			ContractResolver = new SerializedFieldsResolver(),
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor
		};

		public static string ToJson(object obj) { return ToJson(obj, false); }

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return string.Empty;
			return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, sm_settings);
		}

		public static T FromJson<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, sm_settings);
		}

		/// <summary>Fields named in the JSON are set on the object; the others keep their values.</summary>
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			JsonConvert.PopulateObject(json, objectToOverwrite, sm_settings);
		}

		/// <summary>Unity's rules: public or [SerializeField] instance fields that are not [NonSerialized] or
		/// readonly, of a type Unity serializes (primitives, strings, enums, its math structs, [Serializable]
		/// classes and structs, arrays and Lists of those). Lists and arrays are replaced, not appended to.</summary>
		private class SerializedFieldsResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<MemberInfo> members = new List<MemberInfo>();
				for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
				{
					List<MemberInfo> declared = new List<MemberInfo>();
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if ((field.IsPublic || field.IsDefined(typeof(SerializeField), true)) && !field.IsDefined(typeof(NonSerializedAttribute), false)
							&& !field.IsInitOnly && IsSerializedType(field.FieldType))
						{
							declared.Add(field);
						}
					}
					members.InsertRange(0, declared);
				}
				return members;
			}

			/// <summary>Unity calls no constructor with parameters: a class without a parameterless one is made blank.</summary>
			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract contract = base.CreateObjectContract(objectType);
				if (contract.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
				{
					contract.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
				}
				return contract;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = true;
				property.Writable = true;
				property.ObjectCreationHandling = ObjectCreationHandling.Replace;
				return property;
			}

			private static bool IsSerializedType(Type type)
			{
				if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
				if (type.IsArray) return type.GetArrayRank() == 1 && IsSerializedType(type.GetElementType());
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializedType(type.GetGenericArguments()[0]);
				if (typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type) || typeof(IDictionary).IsAssignableFrom(type)) return false;
				if (type.IsValueType && type.Namespace == "UnityEngine") return true;
				return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.IsGenericTypeDefinition;
			}
		}
	}

	public static class Resources
	{
		/// <summary>Reads Resources/&lt;path&gt;.json beside the build into a new ScriptableObject of type T, then
		/// runs its Awake and OnEnable as a loaded asset's; null when there is no such file.</summary>
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T)) || !File.Exists(file)) return null;
			ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(typeof(T), true);
			asset.name = Path.GetFileName(path);
			JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
			asset.Loaded();
			return (T)(Object)asset;
		}
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
	public sealed class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string oldName) { }
	}
}
