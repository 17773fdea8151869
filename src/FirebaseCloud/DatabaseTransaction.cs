/*
 * Base for Firebase Realtime Database transactions. A caller names a subclass type, and
 * RunWithCallback creates it, stores the payload object and callback, then calls Run with a
 * database path. Run only gets a DatabaseReference for that path and logs a message. MyTransaction
 * is the per-subclass transaction body: the base returns Success with the data unchanged, and both
 * subclasses here return Abort.
 */
using System;
using Firebase.Database;
using UnityEngine;

namespace RalmeNex.FirebaseCloud
{
    public class DatabaseTransaction { 
        protected Action<object, Exception> callback;
        protected object obj;

        public DatabaseTransaction() {
        }
        
        public DatabaseTransaction(object obj, Action<object, Exception> callback) {
            this.obj = obj;
            this.callback = callback;
        }

        /// <summary>
        /// The new() constraint lets it build T without arguments, so the payload and callback are
        /// set after construction rather than through the two-argument constructor.
        /// </summary>
        public static void RunWithCallback<T>(string path, object obj, Action<object, Exception> callback) where T: DatabaseTransaction, new()
        {
            var instance = new T();
            instance.obj = obj;
            instance.callback = callback;
            instance.Run(path);
        }

        protected void Run(string path){
            DatabaseReference reference = FirebaseDatabase.DefaultInstance.GetReference(path);
            Debug.Log("Got reference, running transaction");
        }

        protected virtual TransactionResult MyTransaction(MutableData mutableData) {
            return TransactionResult.Success(mutableData);
        }
    }

    public class FollowersDatabaseTransaction : DatabaseTransaction{
        protected override TransactionResult MyTransaction(MutableData mutableData){
            return TransactionResult.Abort();
        }
    }

    public class LevelDatabaseTransaction : DatabaseTransaction {
        protected override TransactionResult MyTransaction(MutableData mutableData)
        {
            return TransactionResult.Abort();
        }
    }
}
