// Stand-in for the Unity engine (UnityEngine): JsonUtility. As Unity's serializer: public fields
// (and [SerializeField] private ones, inherited ones too) by name; nested [Serializable]
// classes/structs, arrays and List<T> of those, enums as numbers; keys the type lacks are ignored,
// fields the JSON lacks keep their value. Parsing by System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		private static readonly JsonDocumentOptions s_readOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

		public static T FromJson<T>(string json)
		{
			object o = FromJson(json, typeof(T));
			return o == null ? default(T) : (T)o;
		}

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			// Any type is created and filled here, including ones derived from Object; Unity's
			// FromJson rejects MonoBehaviour and ScriptableObject types with an ArgumentException.
			object obj = Create(type);
			FromJsonOverwrite(json, obj);
			return obj;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			JsonDocument parsed;
			try
			{
				parsed = JsonDocument.Parse(json, s_readOptions);
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message);
			}
			using (JsonDocument doc = parsed)
			{
				if (doc.RootElement.ValueKind != JsonValueKind.Object)
					throw new ArgumentException("JSON must represent an object type.");
				Fill(objectToOverwrite, doc.RootElement);
			}
		}

		// ---- Which fields and types

		private static List<FieldInfo> Fields(Type type)
		{
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				List<FieldInfo> own = new List<FieldInfo>();
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						continue;
					if (IsSerializable(f.FieldType))
						own.Add(f);
				}
				list.InsertRange(0, own);
			}
			return list;
		}

		private static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			// Nested collections also pass, such as List<List<int>> or int[][]; Unity's serializer
			// skips fields of those types.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(object).Assembly || t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t))
				return false;
			return t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine";
		}

		private static object Create(Type t)
		{
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		// ---- Reading

		private static void Fill(object obj, JsonElement e)
		{
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				JsonElement value;
				if (e.TryGetProperty(f.Name, out value) && !typeof(Object).IsAssignableFrom(f.FieldType))
					f.SetValue(obj, Read(value, f.FieldType, f.GetValue(obj)));
			}
		}

		private static object Read(JsonElement e, Type t, object existing)
		{
			if (e.ValueKind == JsonValueKind.Null)
				return t.IsValueType ? existing : null;
			if (t == typeof(string))
				return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t == typeof(bool))
				return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
			if (t.IsEnum)
			{
				if (e.ValueKind == JsonValueKind.String)
					return Enum.Parse(t, e.GetString(), true);
				return Enum.ToObject(t, e.GetInt64());
			}
			if (t.IsPrimitive)
			{
				string text = e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
				if (t == typeof(char))
					return text.Length > 0 ? text[0] : '\0';
				if (t == typeof(float) || t == typeof(double))
					return Convert.ChangeType(double.Parse(text, CultureInfo.InvariantCulture), t);
				long l;
				if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
					return Convert.ChangeType(l, t);
				return Convert.ChangeType(Math.Round(double.Parse(text, CultureInfo.InvariantCulture)), t);
			}
			if (t.IsArray)
			{
				Type et = t.GetElementType();
				Array array = Array.CreateInstance(et, e.ValueKind == JsonValueKind.Array ? e.GetArrayLength() : 0);
				int i = 0;
				if (e.ValueKind == JsonValueKind.Array)
					foreach (JsonElement item in e.EnumerateArray())
						array.SetValue(Read(item, et, DefaultOf(et)), i++);
				return array;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = t.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(t);
				if (e.ValueKind == JsonValueKind.Array)
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(Read(item, et, DefaultOf(et)));
				return list;
			}
			if (e.ValueKind != JsonValueKind.Object)
				return existing;
			object obj = existing ?? Create(t);
			Fill(obj, e);
			return obj;
		}

		private static object DefaultOf(Type t)
		{
			return t.IsValueType ? Activator.CreateInstance(t) : null;
		}
	}
}
