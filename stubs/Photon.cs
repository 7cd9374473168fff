// Stand-in for the Photon networking package (PUN) and its server: one local client in-process.
// Connecting succeeds, a random join finds no room, a created room is joined at once; offline mode puts
// the client in a local room of its own. Callbacks are sent to the scene's behaviours at the next frame,
// as the package does from its service loop. RPCs to all run locally; to others they reach nobody.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return PhotonView.Get(this); } }
	}
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }
public enum PeerState { Uninitialized, PeerCreated, Connecting, Connected, Queued, Authenticated, JoinedLobby, DisconnectingFromMasterserver, ConnectingToGameserver, ConnectedToGameserver, Joining, Joined, Leaving, DisconnectingFromGameserver, ConnectingToMasterserver, ConnectedComingFromGameserver, QueuedComingFromGameserver, Disconnecting, Disconnected, ConnectedToMaster }

public class PhotonPlayer
{
	public int ID;
	public string name = "";
	public bool isLocal;
	public bool isMasterClient { get { return PhotonNetwork.room != null && PhotonNetwork.masterClient == this; } }
	public PhotonPlayer(bool isLocal, int id, string name) { this.isLocal = isLocal; ID = id; this.name = name; }
}

public class Room
{
	public string name;
	public bool open = true, visible = true;
	public int maxPlayers;
	public Room(string name) { this.name = name; }
}

public class PhotonMessageInfo
{
	public PhotonPlayer sender;
	public double timestamp;
	public PhotonView photonView;
}

public class PhotonStream
{
	readonly bool write;
	readonly Queue<object> data;
	public PhotonStream(bool write, object[] incomingData) { this.write = write; data = new Queue<object>(incomingData ?? new object[0]); }
	public bool isWriting { get { return write; } }
	public bool isReading { get { return !write; } }
	public int Count { get { return data.Count; } }
	public void SendNext(object obj) { if (write) data.Enqueue(obj); }
	public object ReceiveNext() { return write || data.Count == 0 ? null : data.Dequeue(); }
	public object[] ToArray() { return data.ToArray(); }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
	public int viewID, ownerId;
	public bool isMine { get { return ownerId == 0 ? PhotonNetwork.isMasterClient || PhotonNetwork.room == null : ownerId == PhotonNetwork.player.ID; } }
	public PhotonPlayer owner { get { return isMine ? PhotonNetwork.player : null; } }
	public static PhotonView Get(Component c) { return c.GetComponent<PhotonView>(); }
	public static PhotonView Get(GameObject g) { return g.GetComponent<PhotonView>(); }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		// In this stub, an RPC for MasterClient sent from a client that is not master reaches
		// nobody; PUN delivers it to the master client.
		bool local = target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered
			&& (target != PhotonTargets.MasterClient || PhotonNetwork.isMasterClient);
		if (!local) return;
		var info = new PhotonMessageInfo { sender = PhotonNetwork.player, timestamp = PhotonNetwork.time, photonView = this };
		bool found = false;
		foreach (var mb in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
		{
			var m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == methodName && x.GetCustomAttributes(typeof(RPC), true).Length > 0);
			if (m == null) continue;
			found = true;
			var ps = m.GetParameters();
			// The message info is appended whenever the method has one more parameter than was
			// passed, whatever that parameter's type; PUN adds it only for a PhotonMessageInfo
			// parameter.
			var args = ps.Length == parameters.Length + 1 ? parameters.Concat(new object[] { info }).ToArray() : parameters;
			m.Invoke(mb, args);
		}
		if (!found) Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [RPC]");
	}
}

public static class PhotonNetwork
{
	static bool offline, isConnected;
	static int lastViewId;
	static readonly List<GameObject> instantiated = new List<GameObject>();
	static readonly List<KeyValuePair<string, object>> callbacks = new List<KeyValuePair<string, object>>();
	public static PhotonPlayer player = new PhotonPlayer(true, 1, "");
	public static PhotonPlayer masterClient { get { return room == null ? null : player; } }
	public static Room room { get; private set; }
	public static bool autoJoinLobby = true;
	public static PeerState connectionStateDetailed { get; private set; }

	static PhotonNetwork()
	{
		UnityEngine.Scene.FrameStarted += Dispatch;
		UnityEngine.Scene.Cleared += () => { offline = isConnected = false; room = null; callbacks.Clear(); instantiated.Clear(); connectionStateDetailed = PeerState.PeerCreated; };
	}

	public static bool offlineMode
	{
		get { return offline; }
		set
		{
			offline = value;
			if (value) { isConnected = true; room = new Room("offline room"); connectionStateDetailed = PeerState.Joined; }
			else if (room != null && room.name == "offline room") { room = null; isConnected = false; connectionStateDetailed = PeerState.PeerCreated; }
		}
	}
	public static bool connected { get { return isConnected; } }
	public static bool isMasterClient { get { return room != null; } }
	/// <summary>
	/// Local real time since startup, rounded to milliseconds, unlike PUN, whose time is the
	/// server's shared clock.
	/// </summary>
	public static double time { get { return Math.Round(Time.realtimeSinceStartup, 3); } }

	static void Send(string name, object arg = null) { callbacks.Add(new KeyValuePair<string, object>(name, arg)); }
	static void Dispatch()
	{
		var now = callbacks.ToList();
		callbacks.Clear();
		foreach (var c in now)
			foreach (var g in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>().Select(b => b.gameObject).Distinct().ToList())
				g.SendMessage(c.Key, c.Value, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// gameVersion is ignored here; PUN uses it to keep clients of different versions apart.
	/// </summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		isConnected = true;
		connectionStateDetailed = PeerState.ConnectedToMaster;
		Send("OnConnectedToPhoton");
		if (autoJoinLobby) { connectionStateDetailed = PeerState.JoinedLobby; Send("OnJoinedLobby"); }
		else Send("OnConnectedToMaster");
		return true;
	}
	// the server has no other room: a random join fails
	public static bool JoinRandomRoom()
	{
		if (!connected) return false;
		if (offline) { Send("OnJoinedRoom"); return true; }
		Send("OnPhotonRandomJoinFailed");
		return true;
	}
	public static bool CreateRoom(string roomName) { return CreateRoom(roomName, true, true, 0); }
	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
	{
		if (!connected) return false;
		room = new Room(roomName ?? Guid.NewGuid().ToString()) { visible = isVisible, open = isOpen, maxPlayers = maxPlayers };
		connectionStateDetailed = PeerState.Joined;
		Send("OnCreatedRoom");
		Send("OnJoinedRoom");
		return true;
	}
	public static bool LeaveRoom()
	{
		if (room == null) return false;
		room = null;
		connectionStateDetailed = offline ? PeerState.Disconnected : PeerState.JoinedLobby;
		Send("OnLeftRoom");
		return true;
	}

	/// <summary>
	/// Works outside a room in this stub; PUN refuses to instantiate there and returns null.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		var prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName); return null; }
		var go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		foreach (var v in go.GetComponentsInChildren<PhotonView>(true)) { v.viewID = ++lastViewId; v.ownerId = player.ID; }
		instantiated.Add(go);
		go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo { sender = player, timestamp = time }, SendMessageOptions.DontRequireReceiver);
		return go;
	}
	public static void Destroy(GameObject go) { instantiated.Remove(go); UnityEngine.Object.Destroy(go); }
	public static void DestroyAll()
	{
		if (!isMasterClient) return;
		foreach (var g in instantiated) UnityEngine.Object.Destroy(g);
		instantiated.Clear();
	}
	public static void Disconnect()
	{
		bool was = isConnected;
		room = null;
		isConnected = false;
		offline = false;
		connectionStateDetailed = PeerState.Disconnected;
		if (was) Send("OnDisconnectedFromPhoton");
	}
}
