// Stand-in for Unity's Instantiate: clones a whole hierarchy (fresh components, serialized fields
// copied, references into the hierarchy pointed at the clones) or an asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private static readonly object Skip = new object();

		/// <summary>The clone goes into the active scene (or stays an asset while the host makes prefabs).</summary>
		internal static Object Clone(Object original)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return CloneAsset(original);

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone;
			Engine.AssetDepth++;
			try
			{
				clone = CloneHierarchy(source, map);
			}
			finally
			{
				Engine.AssetDepth--;
			}
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			}
			clone.name = source.name + "(Clone)";

			SceneRecord scene = Engine.SceneForNewObject();
			if (scene != null) scene.Roots.Add(clone);
			Engine.MoveToScene(clone, scene);
			if (clone.activeInHierarchy) Engine.HierarchyActivationChanged(clone, true);
			return original is Component ? map[original] : clone;
		}

		private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name, source.transform is RectTransform);
			clone.layer = source.layer;
			if (!source.activeSelf) clone.SetActive(false);
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach (Component component in source.m_components)
			{
				if (component is Transform) continue;
				Component added = clone.AddComponentInternal(component.GetType());
				if (component is Behaviour behaviour) ((Behaviour)added).m_enabled = behaviour.m_enabled;
				map[component] = added;
			}
			foreach (Transform child in source.transform.m_children)
			{
				GameObject childClone = CloneHierarchy(child.gameObject, map);
				childClone.transform.m_parent = clone.transform;
				clone.transform.m_children.Add(childClone.transform);
			}
			return clone;
		}

		private static Object CloneAsset(Object original)
		{
			Object clone = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, clone, new Dictionary<Object, Object>());
			clone.name = original.name + "(Clone)";
			if (clone is ScriptableObject asset) asset.Loaded();
			return clone;
		}

		private static bool IsStandIn(Type type)
		{
			string assembly = type.Assembly.GetName().Name;
			return assembly == "UnityEngine" || assembly == "FMODUnity" || assembly == "Steamworks";
		}

		/// <summary>Copies the fields Unity would serialize; a stand-in's own fields are all kept
		/// unless marked NonSerialized.</summary>
		private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type type = source.GetType(); type != null && type != typeof(Object) && type != typeof(Component)
				&& type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != typeof(ScriptableObject); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsNotSerialized || field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
					bool standIn = IsStandIn(type);
					if (!standIn && !field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
					object value = CopyValue(field.GetValue(source), field.FieldType, map, standIn);
					if (value != Skip) field.SetValue(target, value);
				}
			}
		}

		private static object CopyValue(object value, Type type, Dictionary<Object, Object> map, bool standIn)
		{
			// A null value stays null in the clone; Unity instead fills a null field of a plain
			// serializable class with a new default instance.
			if (value == null) return null;
			if (value is Object reference) return map.TryGetValue(reference, out Object mapped) ? mapped : reference;
			// The copy is built from the value's runtime type, so a derived object held in a
			// base-typed field stays derived; Unity, without SerializeReference, copies it as the
			// field's declared type.
			Type actual = value.GetType();
			if (actual.IsPrimitive || actual.IsEnum || value is string || value is decimal) return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(actual.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object element = CopyValue(array.GetValue(i), actual.GetElementType(), map, standIn);
					copy.SetValue(element == Skip ? null : element, i);
				}
				return copy;
			}
			if (actual.IsGenericType && actual.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(actual);
				foreach (object element in (IList)value)
				{
					object item = CopyValue(element, actual.GetGenericArguments()[0], map, standIn);
					copy.Add(item == Skip ? null : item);
				}
				return copy;
			}
			if (IsStandIn(actual) && actual.IsValueType) return value;
			if (standIn && value is IDictionary dictionary)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(actual);
				foreach (DictionaryEntry entry in dictionary) copy[entry.Key] = CopyValue(entry.Value, typeof(object), map, true);
				return copy;
			}
			if (!actual.IsSerializable && !standIn) return Skip;
			if (typeof(Delegate).IsAssignableFrom(actual)) return Skip;
			object result = actual.IsValueType ? value : RuntimeHelpers.GetUninitializedObject(actual);
			if (!actual.IsValueType && actual.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				result = Activator.CreateInstance(actual, true);
			}
			CopyFields(value, result, map);
			return result;
		}
	}
}
