// Stand-in for Firebase Realtime Database (Firebase.Database): GoOnline/GoOffline are printed.
using System;

namespace Firebase.Database
{
	public class FirebaseDatabase
	{
		private static FirebaseDatabase defaultInstance;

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
			// The path is ignored, and the reference has no way to read or write, unlike a
			// Firebase DatabaseReference.
			return new DatabaseReference();
		}

		public void GoOnline()
		{
			Console.WriteLine("Firebase Database online");
		}

		public void GoOffline()
		{
			Console.WriteLine("Firebase Database offline");
		}
	}

	public class DatabaseReference
	{
		internal DatabaseReference()
		{
		}
	}

	public class MutableData
	{
	}

	public class TransactionResult
	{
		private TransactionResult()
		{
		}

		public static TransactionResult Success(MutableData resultData)
		{
			return new TransactionResult();
		}

		public static TransactionResult Abort()
		{
			return new TransactionResult();
		}
	}
}
