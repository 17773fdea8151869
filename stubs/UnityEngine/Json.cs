// Stand-in for UnityEngine (engine): JsonUtility and the engine's field serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		/// <summary>Null or blank text gives default(T); malformed text throws ArgumentException.</summary>
		public static T FromJson<T>(string json)
		{
			object result = FromJson(json, typeof(T));
			return result == null ? default(T) : (T)result;
		}

		public static object FromJson(string json, Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			if (typeof(Object).IsAssignableFrom(type))
				throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			if (string.IsNullOrWhiteSpace(json))
				return null;
			try
			{
				object value = SerializedData.Serializer.Deserialize(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None }, type);
				if (value == null)
					value = SerializedData.CreateInstance(type);
				SerializedData.FillDefaults(value);
				return value;
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
		}

		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
				return "";
			StringWriter text = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
			using (JsonTextWriter writer = new JsonTextWriter(text))
			{
				writer.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
				writer.Indentation = 4;
				// Newtonsoft writes whatever it is given, so a top-level array, list or primitive
				// comes out here as a JSON array or value. Unity's JsonUtility only supports a
				// MonoBehaviour, a ScriptableObject or a plain serializable class or struct at the
				// top level.
				SerializedData.Serializer.Serialize(writer, obj);
			}
			return text.ToString();
		}
	}

	/// <summary>
	/// The engine's serialization rules over Newtonsoft.Json: public fields and [SerializeField] private
	/// ones (base classes first), never properties, [NonSerialized] skipped, enums as numbers, field
	/// initialisers kept, nested serializable objects and lists never left null. A field holding an
	/// engine object reads {"$type":"Name", field: value, ...} as a new template (a component on an
	/// inactive GameObject, or a ScriptableObject) or a string as a Resources path.
	/// </summary>
	internal static class SerializedData
	{
		private const int MaxDepth = 10;

		internal static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
		{
			ContractResolver = new FieldsResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
			TypeNameHandling = TypeNameHandling.None,
			DateParseHandling = DateParseHandling.None,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			MissingMemberHandling = MissingMemberHandling.Ignore,
		});

		private static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
		private static readonly Dictionary<Type, List<FieldInfo>> fieldsByType = new Dictionary<Type, List<FieldInfo>>();

		/// <summary>JSON text to a token tree; date-like strings stay strings.</summary>
		internal static JToken Parse(string json)
		{
			using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
			{
				JToken token = JToken.ReadFrom(reader);
				while (reader.Read())
				{
					if (reader.TokenType != JsonToken.Comment)
						throw new JsonReaderException("Additional text found in JSON after the value.");
				}
				return token;
			}
		}

		/// <summary>Fills target's fields that the JSON object names.</summary>
		internal static void Populate(JToken json, object target)
		{
			JObject obj = json as JObject;
			if (obj == null)
				return;
			if (obj.Property("$type") != null)
			{
				obj = (JObject)obj.DeepClone();
				obj.Remove("$type");
			}
			using (JsonReader reader = obj.CreateReader())
			{
				Serializer.Populate(reader, target);
			}
			FillDefaults(target);
		}

		/// <summary>Parameterless constructor when there is one (initialisers run), else an
		/// uninitialised instance.</summary>
		internal static object CreateInstance(Type type)
		{
			if (type.IsValueType)
				return Activator.CreateInstance(type);
			return Object.NewInstance(type);
		}

		/// <summary>Gives every null serialized field of a serializable class, list or array type a
		/// new empty value, down through nested objects.</summary>
		internal static void FillDefaults(object target)
		{
			FillDefaults(target, 0);
		}

		private static void FillDefaults(object target, int depth)
		{
			if (target == null || depth >= MaxDepth)
				return;
			foreach (FieldInfo field in SerializedFields(target.GetType()))
			{
				Type type = field.FieldType;
				object value = field.GetValue(target);
				if (value == null)
				{
					value = EmptyValue(type);
					if (value == null)
						continue;
					field.SetValue(target, value);
				}
				if (IsSerializableClass(type))
				{
					FillDefaults(value, depth + 1);
				}
				else if (type.IsValueType && !type.IsPrimitive && !type.IsEnum && type.Assembly != typeof(Object).Assembly)
				{
					FillDefaults(value, depth + 1);
					field.SetValue(target, value);
				}
				else
				{
					Type element = ElementType(type);
					if (element != null && IsSerializableClass(element))
						FillElements((IList)value, element, depth + 1);
				}
			}
		}

		private static void FillElements(IList list, Type element, int depth)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] == null)
					list[i] = CreateInstance(element);
				FillDefaults(list[i], depth);
			}
		}

		private static object EmptyValue(Type type)
		{
			if (type.IsArray)
				return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(type);
			if (IsSerializableClass(type))
				return CreateInstance(type);
			return null;
		}

		private static bool IsSerializableClass(Type type)
		{
			return type.IsClass && !type.IsAbstract && type != typeof(string) && !type.IsArray
				&& !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
				&& !type.IsGenericTypeDefinition && type.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(IEnumerable).IsAssignableFrom(type);
		}

		private static Type ElementType(Type type)
		{
			if (type.IsArray && type.GetArrayRank() == 1)
				return type.GetElementType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return type.GetGenericArguments()[0];
			return null;
		}

		/// <summary>Whether the engine would keep a field of this type.</summary>
		internal static bool IsSerializableType(Type type)
		{
			Type element = ElementType(type);
			if (element != null)
				return ElementType(element) == null && IsSerializableType(element);
			if (type.IsPrimitive || type.IsEnum || type == typeof(string))
				return true;
			if (typeof(Object).IsAssignableFrom(type))
				return true;
			if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsPointer)
				return false;
			if (type.IsValueType && type.Assembly == typeof(Object).Assembly)
				return true;
			if (type.IsAbstract || type == typeof(object) || typeof(IEnumerable).IsAssignableFrom(type))
				return false;
			return type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly;
		}

		/// <summary>Serialized fields, base classes first.</summary>
		internal static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> fields;
			lock (fieldsByType)
			{
				if (!fieldsByType.TryGetValue(type, out fields))
				{
					fields = FindSerializedFields(type);
					fieldsByType[type] = fields;
				}
			}
			return fields;
		}

		/// <summary>Object's serialized fields run from the derived class down; a derived field
		/// hides a base one of its name.</summary>
		private static List<FieldInfo> FindSerializedFields(Type type)
		{
			List<FieldInfo> kept = new List<FieldInfo>();
			HashSet<string> names = new HashSet<string>();
			foreach (FieldInfo field in Object.SerializedFields(type))
			{
				if (IsSerializableType(field.FieldType) && names.Add(field.Name))
					kept.Add(field);
			}
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
				fields.InsertRange(0, kept.FindAll(field => field.DeclaringType == t));
			return fields;
		}

		internal static Type FindType(string name)
		{
			Type found;
			lock (typesByName)
			{
				if (typesByName.TryGetValue(name, out found))
					return found;
			}
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t == null)
						continue;
					if (t.FullName == name)
					{
						found = t;
						break;
					}
					if (found == null && t.Name == name)
						found = t;
				}
				if (found != null && found.FullName == name)
					break;
			}
			if (found != null)
			{
				lock (typesByName)
				{
					typesByName[name] = found;
				}
			}
			return found;
		}

		/// <summary>
		/// Builds an engine object from data: a ScriptableObject filled from the JSON, or an inactive
		/// template GameObject carrying the named component(s). An array gives one GameObject with
		/// each element as a component. Returns the object of the wanted type, or null.
		/// </summary>
		internal static Object BuildObject(JToken json, Type wanted, string name)
		{
			if (json == null || json.Type == JTokenType.Null)
				return null;
			if (json.Type == JTokenType.Array)
			{
				GameObject template = NewTemplate(name);
				foreach (JToken item in json)
					AddComponentFromData(template, item as JObject, null);
				// References between the components of one object, as a prefab holds them.
				foreach (Component component in template.GetComponents<Component>())
				{
					foreach (FieldInfo field in SerializedFields(component.GetType()))
					{
						if (typeof(Component).IsAssignableFrom(field.FieldType) && field.GetValue(component) == null)
							field.SetValue(component, template.GetComponent(field.FieldType));
					}
				}
				return Pick(template, null, wanted);
			}
			JObject obj = json as JObject;
			if (obj == null)
				return null;
			Type type = wanted;
			JToken typeName = obj["$type"];
			if (typeName != null && typeName.Type == JTokenType.String)
			{
				Type named = FindType((string)typeName);
				if (named == null)
					throw new ArgumentException("Unknown type in data: " + (string)typeName);
				type = named;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
			{
				ScriptableObject asset = ScriptableObject.CreateInstance(type);
				asset.name = name ?? type.Name;
				Populate(obj, asset);
				return wanted.IsInstanceOfType(asset) ? asset : null;
			}
			if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
			{
				GameObject template = NewTemplate(name ?? type.Name);
				Component component = AddComponentFromData(template, obj, type);
				return Pick(template, component, wanted);
			}
			if (type == typeof(GameObject) || type == typeof(Object))
				return NewTemplate(name ?? "GameObject");
			return null;
		}

		private static GameObject NewTemplate(string name)
		{
			GameObject template = new GameObject(name);
			template.SetActive(false);
			Object.DontDestroyOnLoad(template);
			return template;
		}

		private static Component AddComponentFromData(GameObject template, JObject data, Type type)
		{
			if (data == null)
				return null;
			if (type == null)
			{
				JToken typeName = data["$type"];
				if (typeName == null || typeName.Type != JTokenType.String)
					return null;
				type = FindType((string)typeName);
				if (type == null || !typeof(Component).IsAssignableFrom(type))
					throw new ArgumentException("Unknown component type in data: " + (string)typeName);
			}
			Component component = template.GetComponent(type);
			if (component == null)
				component = template.AddComponent(type);
			Populate(data, component);
			return component;
		}

		private static Object Pick(GameObject template, Component component, Type wanted)
		{
			if (wanted.IsInstanceOfType(template))
				return template;
			if (component != null && wanted.IsInstanceOfType(component))
				return component;
			if (typeof(Component).IsAssignableFrom(wanted))
				return template.GetComponent(wanted);
			return null;
		}

		/// <summary>Fields only, the engine's way.</summary>
		private class FieldsResolver : DefaultContractResolver
		{
			private readonly ObjectReferenceConverter objectConverter = new ObjectReferenceConverter();

			public FieldsResolver()
			{
				IgnoreSerializableInterface = true;
			}

			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				return new List<MemberInfo>(SerializedFields(objectType).ConvertAll(f => (MemberInfo)f));
			}

			protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
			{
				List<JsonProperty> properties = new List<JsonProperty>();
				foreach (MemberInfo member in GetSerializableMembers(type))
				{
					JsonProperty property = CreateProperty(member, MemberSerialization.Fields);
					properties.Add(property);
				}
				return properties;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, MemberSerialization.Fields);
				FieldInfo field = (FieldInfo)member;
				property.PropertyName = field.Name;
				property.Readable = true;
				property.Writable = true;
				property.Ignored = false;
				property.Converter = null;
				if (typeof(Object).IsAssignableFrom(field.FieldType))
					property.Converter = objectConverter;
				if (field.FieldType == typeof(string) || ElementType(field.FieldType) != null)
					property.ValueProvider = new EmptyValueProvider(property.ValueProvider, field.FieldType);
				return property;
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract contract = base.CreateObjectContract(objectType);
				contract.OverrideCreator = null;
				contract.CreatorParameters.Clear();
				contract.DefaultCreatorNonPublic = false;
				if (!objectType.IsAbstract && !objectType.IsInterface && !typeof(Object).IsAssignableFrom(objectType))
					contract.DefaultCreator = () => CreateInstance(objectType);
				contract.OnDeserializedCallbacks.Add((o, context) => FillDefaults(o));
				return contract;
			}

			protected override JsonArrayContract CreateArrayContract(Type objectType)
			{
				JsonArrayContract contract = base.CreateArrayContract(objectType);
				Type element = ElementType(objectType);
				if (element != null && typeof(Object).IsAssignableFrom(element))
					contract.ItemConverter = objectConverter;
				return contract;
			}
		}

		/// <summary>A null string field is written as "" and a null list or array as [], as the engine does.</summary>
		private class EmptyValueProvider : IValueProvider
		{
			private readonly IValueProvider inner;
			private readonly Type type;

			public EmptyValueProvider(IValueProvider inner, Type type)
			{
				this.inner = inner;
				this.type = type;
			}

			public object GetValue(object target)
			{
				object value = inner.GetValue(target);
				if (value != null)
					return value;
				return type == typeof(string) ? "" : EmptyValue(type);
			}

			public void SetValue(object target, object value)
			{
				inner.SetValue(target, value);
			}
		}

		/// <summary>Engine object fields: written as {"instanceID":n}; read from data as a new template
		/// ({"$type":...}) or a Resources path (a string); anything else keeps the current value.</summary>
		private class ObjectReferenceConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType)
			{
				return typeof(Object).IsAssignableFrom(objectType);
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				JToken token = JToken.Load(reader);
				switch (token.Type)
				{
					case JTokenType.Null:
						return null;
					case JTokenType.String:
						// A string is taken as a Resources path and loaded here. Unity's
						// JsonUtility has no such rule for fields that hold engine objects.
						return Resources.Load((string)token, objectType);
					case JTokenType.Object:
					case JTokenType.Array:
						if (token.Type == JTokenType.Object && ((JObject)token).Property("instanceID") != null)
							return existingValue;
						// Building a new inactive template GameObject or a ScriptableObject from a
						// {"$type":...} object or an array belongs to this stub's own data format.
						// Unity's JsonUtility never creates engine objects while it reads JSON.
						return BuildObject(token, objectType, null);
					default:
						return existingValue;
				}
			}

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				Object obj = value as Object;
				writer.WriteStartObject();
				writer.WritePropertyName("instanceID");
				writer.WriteValue(obj != null ? obj.GetInstanceID() : 0);
				writer.WriteEndObject();
			}
		}
	}
}
