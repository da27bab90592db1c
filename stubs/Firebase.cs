// Stand-in for Firebase Realtime Database (Firebase, Firebase.Database, Firebase.Auth,
// Firebase.Extensions, Firebase.Unity.Editor): a small working replacement with only the members
// that src/ calls. One tree is held in memory behind FirebaseDatabase.DefaultInstance; nothing is
// contacted. Its tasks are done when they are returned; plain continuations of them run off the
// frame loop, as Firebase's do, so it takes calls from any thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Firebase.Database;
using UnityEngine;

namespace Firebase
{
    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

        public string DatabaseUrl { get; internal set; }
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        /// <summary>
        /// Only records the URL.
        /// </summary>
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url)
        {
            app.DatabaseUrl = url;
        }
    }
}

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        /// <summary>
        /// Runs the continuation on the frame loop, in the frame after the task is done.
        /// </summary>
        public static void ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            task.ContinueWith(done => Engine.NextFrame(() => continuation(done)), TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}

namespace Firebase.Auth
{
    public class FirebaseAuth
    {
        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();
    }
}

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        /// <summary>
        /// The tree: every leaf under its whole path ("users/id/Life").
        /// </summary>
        internal readonly Dictionary<string, object> leaves = new Dictionary<string, object>();

        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();

        /// <summary>
        /// Host side: reads fail, as when the server cannot be reached.
        /// </summary>
        public bool RefuseReads;

        public DatabaseReference RootReference
        {
            get { return new DatabaseReference(this, ""); }
        }

        public DatabaseReference GetReference(string path)
        {
            return new DatabaseReference(this, path);
        }

        internal static bool Under(string key, string path)
        {
            return path == "" || key == path || key.StartsWith(path + "/");
        }

        /// <summary>
        /// The leaves under the path, keyed by their path below it.
        /// </summary>
        internal static Dictionary<string, object> Below(Dictionary<string, object> leaves, string path)
        {
            return leaves.Where(leaf => Under(leaf.Key, path)).ToDictionary(leaf => leaf.Key.Length == path.Length ? "" : leaf.Key.Substring(path == "" ? 0 : path.Length + 1), leaf => leaf.Value);
        }
    }

    public class DatabaseReference
    {
        readonly FirebaseDatabase database;
        readonly string path;

        internal DatabaseReference(FirebaseDatabase database, string path)
        {
            this.database = database;
            this.path = path;
        }

        public DatabaseReference Child(string pathString)
        {
            return new DatabaseReference(database, path == "" ? pathString : path + "/" + pathString);
        }

        /// <summary>
        /// Replaces what is stored here; null removes it. Whole numbers are kept as long.
        /// </summary>
        public Task SetValueAsync(object value)
        {
            lock (database.leaves)
            {
                foreach (string key in database.leaves.Keys.Where(key => FirebaseDatabase.Under(key, path)).ToList())
                {
                    database.leaves.Remove(key);
                }
                if (value != null)
                {
                    database.leaves[path] = value is int number ? (long)number : value;
                }
            }
            return Task.CompletedTask;
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            if (database.RefuseReads)
            {
                return Task.FromException<DataSnapshot>(new Exception("The database cannot be reached."));
            }
            lock (database.leaves)
            {
                return Task.FromResult(new DataSnapshot(FirebaseDatabase.Below(database.leaves, path)));
            }
        }
    }

    /// <summary>
    /// A copy of what was stored under a path when it was read.
    /// </summary>
    public class DataSnapshot
    {
        readonly Dictionary<string, object> leaves;

        internal DataSnapshot(Dictionary<string, object> leaves)
        {
            this.leaves = leaves;
        }

        public bool Exists
        {
            get { return leaves.Count > 0; }
        }

        public object Value
        {
            get { return leaves.TryGetValue("", out object value) ? value : null; }
        }

        public DataSnapshot Child(string path)
        {
            return new DataSnapshot(FirebaseDatabase.Below(leaves, path));
        }
    }
}
