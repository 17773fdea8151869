// Stand-in for Firebase Realtime Database (Firebase.Database): a local in-memory tree; GoOnline/GoOffline are recorded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase.Database
{
	public class FirebaseDatabase
	{
		private static FirebaseDatabase defaultInstance;

		/// <summary>Connection state as last set by GoOnline/GoOffline; a fresh database is online.</summary>
		public static bool IsOnline { get; private set; } = true;

		internal readonly object Gate = new object();
		internal object Root;

		public static FirebaseDatabase DefaultInstance
		{
			get
			{
				if (defaultInstance == null)
				{
					defaultInstance = new FirebaseDatabase();
				}
				return defaultInstance;
			}
		}

		public DatabaseReference RootReference
		{
			get { return new DatabaseReference(this, new string[0]); }
		}

		public DatabaseReference GetReference(string path)
		{
			return new DatabaseReference(this, Tree.Split(path));
		}

		public void GoOnline()
		{
			IsOnline = true;
			Console.WriteLine("Firebase Database online");
		}

		public void GoOffline()
		{
			IsOnline = false;
			Console.WriteLine("Firebase Database offline");
		}
	}

	public class DatabaseReference
	{
		private readonly FirebaseDatabase database;
		private readonly string[] path;

		internal DatabaseReference(FirebaseDatabase database, string[] path)
		{
			this.database = database;
			this.path = path;
		}

		/// <summary>The last path segment; null at the root.</summary>
		public string Key
		{
			get { return path.Length == 0 ? null : path[path.Length - 1]; }
		}

		public DatabaseReference Child(string pathString)
		{
			return new DatabaseReference(database, Tree.Join(path, Tree.Split(pathString)));
		}

		/// <summary>Writes the value at this path; null removes it.</summary>
		public Task SetValueAsync(object value)
		{
			lock (database.Gate)
			{
				database.Root = Tree.Set(database.Root, path, 0, Tree.Normalize(value));
			}
			return Task.CompletedTask;
		}

		public Task<DataSnapshot> GetValueAsync()
		{
			lock (database.Gate)
			{
				return Task.FromResult(new DataSnapshot(Key, Tree.Copy(Tree.Get(database.Root, path))));
			}
		}

		/// <summary>
		/// Runs the handler once on a copy of the current value; Success writes the handler's data,
		/// Abort leaves the tree unchanged. The snapshot holds the value at this path afterwards.
		/// </summary>
		public Task<DataSnapshot> RunTransaction(Func<MutableData, TransactionResult> transaction)
		{
			lock (database.Gate)
			{
				var data = new MutableData(Key, Tree.Copy(Tree.Get(database.Root, path)));
				TransactionResult result;
				try
				{
					result = transaction(data);
				}
				catch (Exception e)
				{
					return Task.FromException<DataSnapshot>(e);
				}
				if (result != null && result.IsSuccess)
				{
					database.Root = Tree.Set(database.Root, path, 0, Tree.Normalize(data.Value));
				}
				return Task.FromResult(new DataSnapshot(Key, Tree.Copy(Tree.Get(database.Root, path))));
			}
		}
	}

	public class DataSnapshot
	{
		internal DataSnapshot(string key, object value)
		{
			Key = key;
			Value = value;
		}

		public string Key { get; private set; }

		/// <summary>null, a string, long, double, bool, or a Dictionary&lt;string, object&gt; of children.</summary>
		public object Value { get; private set; }

		public bool Exists
		{
			get { return Value != null; }
		}
	}

	/// <summary>The data a transaction handler reads and changes; Child views a path inside it.</summary>
	public class MutableData
	{
		private readonly MutableData owner;
		private readonly string[] path;
		private object root;

		internal MutableData(string key, object value)
		{
			Key = key;
			path = new string[0];
			root = value;
		}

		private MutableData(MutableData owner, string[] path)
		{
			this.owner = owner;
			this.path = path;
			Key = path[path.Length - 1];
		}

		public string Key { get; private set; }

		public object Value
		{
			get
			{
				MutableData top = owner ?? this;
				return Tree.Get(top.root, path);
			}
			set
			{
				MutableData top = owner ?? this;
				top.root = Tree.Set(top.root, path, 0, Tree.Normalize(value));
			}
		}

		public MutableData Child(string pathString)
		{
			return new MutableData(owner ?? this, Tree.Join(path, Tree.Split(pathString)));
		}
	}

	public class TransactionResult
	{
		private TransactionResult(bool isSuccess)
		{
			IsSuccess = isSuccess;
		}

		internal bool IsSuccess { get; private set; }

		public static TransactionResult Success(MutableData resultData)
		{
			return new TransactionResult(true);
		}

		public static TransactionResult Abort()
		{
			return new TransactionResult(false);
		}
	}

	/// <summary>Values are null, string, long, double, bool or Dictionary&lt;string, object&gt; (lists become index-keyed maps).</summary>
	internal static class Tree
	{
		public static string[] Split(string pathString)
		{
			if (pathString == null)
			{
				return new string[0];
			}
			return pathString.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
		}

		public static string[] Join(string[] a, string[] b)
		{
			var joined = new string[a.Length + b.Length];
			a.CopyTo(joined, 0);
			b.CopyTo(joined, a.Length);
			return joined;
		}

		public static object Get(object node, string[] path)
		{
			foreach (string segment in path)
			{
				var map = node as Dictionary<string, object>;
				if (map == null || !map.TryGetValue(segment, out node))
				{
					return null;
				}
			}
			return node;
		}

		/// <summary>Returns the new node for this level; empty maps are pruned like the server does.</summary>
		public static object Set(object node, string[] path, int index, object value)
		{
			if (index == path.Length)
			{
				return value;
			}
			var map = node as Dictionary<string, object> ?? new Dictionary<string, object>();
			object child;
			map.TryGetValue(path[index], out child);
			object newChild = Set(child, path, index + 1, value);
			if (newChild == null)
			{
				map.Remove(path[index]);
			}
			else
			{
				map[path[index]] = newChild;
			}
			return map.Count == 0 ? null : map;
		}

		public static object Normalize(object value)
		{
			if (value == null || value is string || value is bool || value is long || value is double)
			{
				return value;
			}
			if (value is int || value is short || value is byte || value is sbyte || value is uint || value is ushort)
			{
				return Convert.ToInt64(value);
			}
			if (value is ulong || value is float || value is decimal)
			{
				return Convert.ToDouble(value);
			}
			var result = new Dictionary<string, object>();
			var dictionary = value as IDictionary;
			if (dictionary != null)
			{
				foreach (DictionaryEntry entry in dictionary)
				{
					AddChild(result, Convert.ToString(entry.Key), entry.Value);
				}
			}
			else if (value is IList)
			{
				int i = 0;
				foreach (object item in (IList)value)
				{
					AddChild(result, (i++).ToString(), item);
				}
			}
			else
			{
				return value.ToString();
			}
			return result.Count == 0 ? null : result;
		}

		private static void AddChild(Dictionary<string, object> map, string key, object value)
		{
			object child = Normalize(value);
			if (child != null)
			{
				map[key] = child;
			}
		}

		public static object Copy(object node)
		{
			var map = node as Dictionary<string, object>;
			if (map == null)
			{
				return node;
			}
			var copy = new Dictionary<string, object>();
			foreach (var pair in map)
			{
				copy[pair.Key] = Copy(pair.Value);
			}
			return copy;
		}
	}
}
