// Stand-in for Firebase Realtime Database (Firebase.Database): references by path; GoOnline/GoOffline are recorded.
using System;

namespace Firebase.Database
{
	public class FirebaseDatabase
	{
		private static FirebaseDatabase defaultInstance;

		/// <summary>Connection state as last set by GoOnline/GoOffline; a fresh database is online.</summary>
		public static bool IsOnline { get; private set; } = true;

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

		public DatabaseReference GetReference(string path)
		{
			return new DatabaseReference(path);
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
		internal DatabaseReference(string path)
		{
			Path = path;
		}

		public string Path { get; private set; }
	}

	public class MutableData
	{
		public object Value { get; set; }
	}

	public class TransactionResult
	{
		private TransactionResult(bool isSuccess)
		{
			IsSuccess = isSuccess;
		}

		public bool IsSuccess { get; private set; }

		public static TransactionResult Success(MutableData resultData)
		{
			return new TransactionResult(true);
		}

		public static TransactionResult Abort()
		{
			return new TransactionResult(false);
		}
	}
}
