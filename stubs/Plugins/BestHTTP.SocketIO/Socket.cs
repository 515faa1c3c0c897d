// Stand-in for BestHTTP's Socket.IO Socket, speaking a plain HTTP protocol to the server stand-in:
//   POST <url>/socket.io/emit  form: sid, event, args (a JSON array text)
//   GET  <url>/socket.io/poll?sid=<sid>  -> JSON array of {"event": name, "args": [...]} queued for that sid
// API: new Socket(url) opens at once (url: scheme+host+port; any path is dropped); Id (the sid); IsOpen;
// On(event, callback); Emit(event, args...) (strings, numbers, bools, null, JSONObject, lists, dictionaries);
// Disconnect() (sends the emits still queued, then stops). Emits go out in order; the socket polls every 0.5 s of
// frame time (realtime) from a hidden DontDestroyOnLoad object, using WWW, so GAME_SERVER applies. Callbacks get
// (socket, packet, args) with JSON args as string, double, bool, null, List<object>, Dictionary<string, object>.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using BestHTTP.SocketIO.Events;
using UnityEngine;

namespace BestHTTP.SocketIO
{
	public sealed class Socket
	{
		private readonly string mBaseUrl;
		private readonly Dictionary<string, List<SocketIOCallback>> mCallbacks = new Dictionary<string, List<SocketIOCallback>>();
		internal readonly Queue<WWWForm> mPendingEmits = new Queue<WWWForm>();

		public string Id { get; private set; }
		public bool IsOpen { get; private set; }

		public Socket(string url)
		{
			mBaseUrl = new Uri(url).GetLeftPart(UriPartial.Authority);
			Id = Guid.NewGuid().ToString("N");
			IsOpen = true;
			GameObject go = new GameObject("SocketIO_" + Id);
			UnityEngine.Object.DontDestroyOnLoad(go);
			go.AddComponent<SocketPoller>().Run(this);
		}

		internal string EmitUrl { get { return mBaseUrl + "/socket.io/emit"; } }
		internal string PollUrl { get { return mBaseUrl + "/socket.io/poll?sid=" + Uri.EscapeDataString(Id); } }

		public Socket On(string eventName, SocketIOCallback callback)
		{
			List<SocketIOCallback> list;
			if (!mCallbacks.TryGetValue(eventName, out list)) mCallbacks[eventName] = list = new List<SocketIOCallback>();
			list.Add(callback);
			return this;
		}

		public Socket Emit(string eventName, params object[] args)
		{
			if (!IsOpen) return this;
			StringBuilder sb = new StringBuilder("[");
			for (int i = 0; args != null && i < args.Length; i++)
			{
				if (i > 0) sb.Append(',');
				sb.Append(args[i] is Valvivel.JSON.JSONObject ? args[i].ToString() : JsonSerializer.Serialize(args[i]));
			}
			WWWForm form = new WWWForm();
			form.AddField("sid", Id);
			form.AddField("event", eventName);
			form.AddField("args", sb.Append(']').ToString());
			mPendingEmits.Enqueue(form);
			return this;
		}

		public void Disconnect()
		{
			IsOpen = false;
		}

		internal void Dispatch(string pollText)
		{
			JsonDocument doc;
			try { doc = JsonDocument.Parse(pollText); }
			catch (JsonException) { Debug.LogError("Socket.IO poll answer is not JSON: " + pollText); return; }
			using (doc) Dispatch(doc.RootElement);
		}

		private void Dispatch(JsonElement packets)
		{
			if (packets.ValueKind != JsonValueKind.Array) return;
			foreach (JsonElement p in packets.EnumerateArray())
			{
				JsonElement name, args;
				if (p.ValueKind != JsonValueKind.Object || !p.TryGetProperty("event", out name)) continue;
				bool hasArgs = p.TryGetProperty("args", out args) && args.ValueKind == JsonValueKind.Array;
				List<object> values = hasArgs ? (List<object>)ToObject(args) : new List<object>();
				Packet packet = new Packet(name.GetString());
				List<SocketIOCallback> list;
				if (!mCallbacks.TryGetValue(packet.EventName, out list)) continue;
				foreach (SocketIOCallback cb in list.ToArray())
					if (IsOpen) cb(this, packet, values.ToArray());
			}
		}

		private static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement c in e.EnumerateArray()) list.Add(ToObject(c));
					return list;
				case JsonValueKind.Object:
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = ToObject(p.Value);
					return d;
				default: return null;
			}
		}
	}
}
