// Stand-in for the Kii Cloud SDK (KiiCorp.Cloud.Storage): guest users and bucket objects in a plain store, the file KiiStore.json under persistentDataPath;
// social sign-in (Connector) is refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace KiiCorp.Cloud.Storage.Connector
{
	// Sign-in with a social account (Google...): none can sign in here, so the callback gets an error.
	public static class KiiSocialNetworkConnector
	{
		public static void LogIn(string provider, Action<KiiUser, Exception> callback)
		{
			callback(null, new InvalidOperationException("Kii: " + provider + " sign-in is not available"));
		}
	}
}

namespace KiiCorp.Cloud.Storage
{
	// The store: bucket key -> object id -> fields. App buckets are keyed by name, user buckets by
	// "user/<id>/<name>", the users by "/users" (bucket names cannot hold '/').
	public static class KiiStore
	{
		static JsonObject root;
		static string loadedPath;

		// Reloaded whenever persistentDataPath changes.
		internal static JsonObject Bucket(string key)
		{
			string path = Path.Combine(UnityEngine.Application.persistentDataPath, "KiiStore.json");
			if (root == null || path != loadedPath) {
				loadedPath = path;
				root = File.Exists(path) ? (JsonObject)JsonNode.Parse(File.ReadAllText(path)) : new JsonObject();
			}
			if (root[key] is not JsonObject bucket) root[key] = bucket = new JsonObject();
			return bucket;
		}

		internal static void Write() { File.WriteAllText(loadedPath, root.ToJsonString()); }

		internal static JsonNode ToNode(object value)
		{
			return value == null ? null : JsonSerializer.SerializeToNode(value, value.GetType());
		}

		// Seeding for tests and the host: adds an object to the app bucket; returns its id.
		public static string Put(string bucket, Dictionary<string, object> fields)
		{
			KiiObject obj = Kii.Bucket(bucket).NewKiiObject();
			foreach (var f in fields) obj[f.Key] = f.Value;
			obj.Save();
			return obj.ID;
		}
	}

	public static class Kii
	{
		public static KiiBucket Bucket(string name) { return new KiiBucket(name, "kiicloud://buckets/" + name); }
	}

	public class KiiBucket
	{
		readonly string key, uri;

		internal KiiBucket(string key, string uri) { this.key = key; this.uri = uri; }

		public Uri Uri { get { return new Uri(uri); } }

		public KiiObject NewKiiObject() { return new KiiObject(key, uri, null, new JsonObject()); }

		// Copies of the matching objects, in the order they were first saved.
		public KiiQueryResult<KiiObject> Query(KiiQuery query)
		{
			var result = new KiiQueryResult<KiiObject>();
			foreach (var o in KiiStore.Bucket(key))
				if (query == null || query.Matches((JsonObject)o.Value))
					result.Add(new KiiObject(key, uri, o.Key, (JsonObject)o.Value.DeepClone()));
			return result;
		}
	}

	public class KiiObject
	{
		readonly string bucket, bucketUri;
		JsonObject fields;

		internal KiiObject(string bucket, string bucketUri, string id, JsonObject fields)
		{
			this.bucket = bucket; this.bucketUri = bucketUri; ID = id; this.fields = fields;
		}

		// null until the first Save
		public string ID { get; private set; }
		public Uri Uri { get { return ID == null ? null : new Uri(bucketUri + "/objects/" + ID); } }

		public object this[string key] { set { fields[key] = KiiStore.ToNode(value); } }

		public bool Has(string key) { return fields.ContainsKey(key); }

		// Numbers read as text and text as numbers, as the SDK's JSON does; a missing key throws.
		public string GetString(string key)
		{
			if (!fields.TryGetPropertyValue(key, out JsonNode node)) throw new KeyNotFoundException("KiiObject has no field " + key);
			return node == null ? null : node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
		}

		public int GetInt(string key) { return int.Parse(GetString(key)); }

		// Creates the object or updates the fields set on it (others stay).
		public void Save()
		{
			JsonObject b = KiiStore.Bucket(bucket);
			if (ID == null) ID = Guid.NewGuid().ToString("N");
			if (b[ID] is not JsonObject stored) b[ID] = stored = new JsonObject();
			foreach (var f in fields) stored[f.Key] = f.Value?.DeepClone();
			KiiStore.Write();
		}

		public void Refresh()
		{
			if (ID == null || KiiStore.Bucket(bucket)[ID] is not JsonObject stored) throw new InvalidOperationException("Kii: object not found in " + bucketUri);
			fields = (JsonObject)stored.DeepClone();
		}

		public void Delete()
		{
			if (ID == null || !KiiStore.Bucket(bucket).Remove(ID)) throw new InvalidOperationException("Kii: object not found in " + bucketUri);
			KiiStore.Write();
		}
	}

	/// <summary>
	/// All matches come back in one result here; the SDK hands them out in pages (HasNext,
	/// GetNextQueryResult).
	/// </summary>
	public class KiiQueryResult<T> : List<T> {}

	public class KiiQuery
	{
		readonly KiiClause clause;

		// all objects
		public KiiQuery() {}
		public KiiQuery(KiiClause clause) { this.clause = clause; }

		internal bool Matches(JsonObject o) { return clause == null || clause.Matches(o); }
	}

	public class KiiClause
	{
		readonly Func<JsonObject, bool> test;

		KiiClause(Func<JsonObject, bool> test) { this.test = test; }

		internal bool Matches(JsonObject o) { return test(o); }

		public static KiiClause Equals(string key, object value)
		{
			JsonNode v = KiiStore.ToNode(value);
			return new KiiClause(o => o.TryGetPropertyValue(key, out JsonNode n) && JsonNode.DeepEquals(n, v));
		}

		public static KiiClause And(params KiiClause[] clauses)
		{
			return new KiiClause(o => clauses.All(c => c.test(o)));
		}
	}

	public class KiiUser
	{
		const string Users = "/users";

		public static KiiUser CurrentUser { get; private set; }

		public string ID { get; private set; }
		public string Username { get; private set; }

		// A new guest with a generated id that is also its username; becomes CurrentUser.
		public static KiiUser RegisterAsGuest(string password)
		{
			string id = Guid.NewGuid().ToString("N");
			KiiStore.Bucket(Users)[id] = new JsonObject { ["username"] = id, ["password"] = password };
			KiiStore.Write();
			return CurrentUser = new KiiUser { ID = id, Username = id };
		}

		// Wrong name or password throws (InvalidOperationException, as each refusal here).
		public static KiiUser LogIn(string username, string password)
		{
			foreach (var u in KiiStore.Bucket(Users))
				if ((string)u.Value["username"] == username && (string)u.Value["password"] == password)
					return CurrentUser = new KiiUser { ID = u.Key, Username = username };
			throw new InvalidOperationException("Kii: wrong username or password");
		}

		public static void LogOut() { CurrentUser = null; }

		public KiiBucket Bucket(string name)
		{
			return new KiiBucket("user/" + ID + "/" + name, "kiicloud://users/" + ID + "/buckets/" + name);
		}
	}
}
