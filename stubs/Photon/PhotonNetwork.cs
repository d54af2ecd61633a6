// Stand-in for PUN classic's PhotonNetwork: the client calls the game makes, worked against the server stand-in.
using System.Collections.Generic;
using System.Linq;
using PhotonServer;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
    static GameServer server;
    internal static int client;
    static bool connectedFlag, lobbyFlag, roomFlag, loadingLevel;
    static Room currentRoom;
    static int nextViewId = 1, master;
    static readonly List<object[]> queue = new List<object[]>();
    static readonly Dictionary<int, PhotonPlayer> known = new Dictionary<int, PhotonPlayer>();

    public static PhotonPlayer player = new PhotonPlayer(true, -1, "");
    public static List<FriendInfo> Friends;
    public static NetworkingPeer networkingPeer = new NetworkingPeer();
    public static PhotonLogLevel logLevel;
    /// <summary>
    /// Connecting here only sends OnConnectedToMaster and never joins the lobby on its own, and
    /// LoadLevel loads only this device's scene; in PUN, autoJoinLobby makes the client join the
    /// lobby and get OnJoinedLobby instead, and automaticallySyncScene makes the room's other
    /// clients load the level the master loads.
    /// </summary>
    public static bool autoJoinLobby, automaticallySyncScene;
    public static int unreliableCommandsLimit;
    public static float BackgroundTimeout;
    public static bool isMessageQueueRunning = true;

    // the server of this run, handed in by the device
    public static GameServer Server
    {
        get { return server; }
        set
        {
            server = value;
            Engine.BeforeUpdate += Dispatch;
            Application.quitting += Disconnect;
            Engine.SceneLoaded += () => { if (loadingLevel) { loadingLevel = false; isMessageQueueRunning = true; } };
        }
    }

    public static bool connected { get { return client != 0 && connectedFlag; } }
    public static bool insideLobby { get { return connected && lobbyFlag; } }
    public static bool inRoom { get { return connected && roomFlag; } }
    public static Room room { get { return inRoom ? currentRoom : null; } }
    public static double time { get { return server == null ? 0 : server.Time; } }
    public static int countOfPlayers { get { return connected ? server.CountOfPlayers((int)networkingPeer.CloudRegion) : 0; } }
    // the master as this device last heard it
    public static bool isMasterClient { get { return inRoom && master == player.ID; } }
    public static PhotonPlayer masterClient { get { return inRoom ? PlayerFor(master) : null; } }
    public static PhotonPlayer[] otherPlayers { get { return playerList.Where(p => !p.IsLocal).ToArray(); } }

    public static PhotonPlayer[] playerList
    {
        get
        {
            if (!inRoom) return new[] { player };
            return server.Players(client).Select(row => Apply(Known((int)row[0]), row)).OrderBy(p => p.ID).ToArray();
        }
    }

    static PhotonPlayer Known(int actor)
    {
        if (actor == player.ID) return player;
        if (!known.TryGetValue(actor, out PhotonPlayer p)) known[actor] = p = new PhotonPlayer(false, actor, "");
        return p;
    }

    internal static PhotonPlayer PlayerFor(int actor) { return Refresh(Known(actor)); }

    // a player in the room reads its name and properties from the server
    internal static PhotonPlayer Refresh(PhotonPlayer p)
    {
        if (!inRoom) return p;
        object[] found = server.Players(client).FirstOrDefault(a => (int)a[0] == p.ID);
        return found == null ? p : Apply(p, found);
    }

    // a server row: actor number, user id, properties
    static PhotonPlayer Apply(PhotonPlayer p, object[] row)
    {
        // Remote nicknames come from the server-side user id, which Connect and the local NickName
        // setter write; in PUN, NickName and UserId are separate values.
        if (!p.IsLocal) p.NickName = (string)row[1];
        p.props = new Hashtable((Dictionary<object, object>)row[2]);
        return p;
    }

    /// <summary>
    /// Always picks the eu region and ignores gameVersion, unlike PUN, which takes its settings
    /// from the PhotonServerSettings asset and keeps clients of different game versions apart.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion) { return ConnectToRegion(CloudRegionCode.eu, gameVersion); }

    public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
    {
        if (server == null || client != 0) return false;
        networkingPeer.CloudRegion = region;
        client = server.Connect((int)region, player.NickName);
        server.SetPlayerProps(client, 0, new Dictionary<object, object>(player.props));
        return true;
    }

    public static void Disconnect()
    {
        if (client == 0) return;
        server.Disconnect(client);
        client = 0;
        connectedFlag = lobbyFlag = roomFlag = false;
        player.ID = -1;
        queue.Clear();
        queue.Add(new object[] { "OnDisconnectedFromPhoton" });
    }

    public static bool JoinLobby()
    {
        if (!connected) return false;
        server.JoinLobby(client);
        return true;
    }

    public static RoomInfo[] GetRoomList()
    {
        return insideLobby ? server.RoomList(client).Select(r => new RoomInfo(r)).ToArray() : new RoomInfo[0];
    }

    /// <summary>
    /// typedLobby is ignored in this stub; in PUN it names the lobby the room is listed in.
    /// </summary>
    public static bool CreateRoom(string roomName, RoomOptions options, TypedLobby typedLobby)
    {
        if (!connected) return false;
        options = options ?? new RoomOptions();
        server.CreateRoom(client, roomName, options.IsVisible, options.MaxPlayers, new Dictionary<object, object>(options.CustomRoomProperties ?? new Hashtable()), options.CustomRoomPropertiesForLobby);
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!connected) return false;
        server.JoinRoom(client, roomName);
        return true;
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (!connected) return false;
        server.JoinRandomRoom(client, new Dictionary<object, object>(expectedCustomRoomProperties ?? new Hashtable()), expectedMaxPlayers);
        return true;
    }

    public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
    {
        if (!inRoom) return false;
        server.SetMasterClient(client, masterClientPlayer.ID);
        return true;
    }

    public static bool FindFriends(string[] friendsToFind)
    {
        if (!connected) return false;
        server.FindFriends(client, friendsToFind);
        return true;
    }

    // one frame each way through the server stand-in
    public static int GetPing() { return (int)(Time.deltaTime * 2000); }

    public static void LoadLevel(string levelName)
    {
        isMessageQueueRunning = false;
        loadingLevel = true;
        Engine.LoadScene(levelName);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        GameObject prefab = Engine.Prefab(prefabName);
        if (prefab == null || !inRoom)
        {
            Debug.LogError("PhotonNetwork.Instantiate: no prefab " + prefabName + " or not in a room");
            return null;
        }
        int[] ids = prefab.GetComponentsInChildren<PhotonView>(true).Select(v => player.ID * 1000 + nextViewId++).ToArray();
        object[] message = { "Instantiate", player.ID, prefabName, ids, new[] { position.x, position.y, position.z }, new[] { rotation.eulerAngles.x, rotation.eulerAngles.y, rotation.eulerAngles.z } };
        server.RaiseEvent(client, message, true);
        return Spawn(message);
    }

    static GameObject Spawn(object[] m)
    {
        float[] p = (float[])m[4], r = (float[])m[5];
        int[] ids = (int[])m[3];
        return (GameObject)Engine.Clone(Engine.Prefab((string)m[2]), new Vector3(p[0], p[1], p[2]), Quaternion.Euler(r[0], r[1], r[2]), null, go =>
        {
            PhotonView[] views = go.GetComponentsInChildren<PhotonView>(true);
            for (int i = 0; i < views.Length; i++)
            {
                views[i].viewID = ids[i];
                views[i].ownerId = (int)m[1];
            }
        });
    }

    internal static void RPC(PhotonView view, string method, PhotonTargets target, object[] args)
    {
        bool local = target == PhotonTargets.All || target == PhotonTargets.AllBuffered || target == PhotonTargets.AllViaServer || target == PhotonTargets.AllBufferedViaServer
            || (target == PhotonTargets.MasterClient && (isMasterClient || !inRoom));
        if (inRoom && !(target == PhotonTargets.MasterClient && isMasterClient))
        {
            bool buffered = target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered || target == PhotonTargets.AllBufferedViaServer;
            server.RaiseEvent(client, new object[] { "RPC", view.viewID, method, args }, buffered);
        }
        if (local) Execute(view, method, args);
    }

    static void Execute(PhotonView view, string method, object[] args)
    {
        if (view == null) return;
        // Any method with the matching name is called, with or without [PunRPC], and a name that
        // no component has is silently skipped; PUN only invokes methods marked as RPCs and logs
        // an error when none is found.
        foreach (UnityEngine.MonoBehaviour m in view.GetComponents<UnityEngine.MonoBehaviour>())
            if (Engine.FindMethod(m.GetType(), method) != null) Engine.Message(m, method, args);
    }

    static void Broadcast(string name, object arg) { Engine.Broadcast(name, arg); }

    // what the server sent reaches the device on its next frame; RPCs wait while the queue is held
    static void Dispatch()
    {
        if (client != 0) queue.AddRange(server.Poll(client));
        while (queue.Count > 0 && !Engine.Loading)
        {
            object[] m = queue[0];
            string kind = (string)m[0];
            if ((kind == "RPC" || kind == "Instantiate") && !isMessageQueueRunning) break;
            queue.RemoveAt(0);
            switch (kind)
            {
                case "OnConnectedToMaster": connectedFlag = true; Engine.Broadcast(kind); break;
                case "OnJoinedLobby": lobbyFlag = true; Engine.Broadcast(kind); break;
                case "OnJoinedRoom":
                    roomFlag = true;
                    lobbyFlag = false;
                    player.ID = server.Actor(client);
                    master = server.Master(client);
                    currentRoom = new Room(server.RoomInfo(client));
                    Engine.Broadcast(kind);
                    break;
                case "OnMasterClientSwitched":
                    master = (int)m[1];
                    Broadcast(kind, PlayerFor(master));
                    break;
                case "OnPhotonPlayerConnected":
                    Broadcast(kind, PlayerFor((int)m[1]));
                    break;
                case "OnPhotonPlayerDisconnected":
                    PhotonPlayer left = known.TryGetValue((int)m[1], out PhotonPlayer l) ? l : new PhotonPlayer(false, (int)m[1], "");
                    foreach (PhotonView v in Object.FindObjectsOfType<PhotonView>().Where(v => v.ownerId == left.ID)) Object.Destroy(v.gameObject);
                    Broadcast(kind, left);
                    break;
                case "OnPhotonPlayerPropertiesChanged":
                    Broadcast(kind, new object[] { PlayerFor((int)m[1]), new Hashtable((Dictionary<object, object>)m[2]) });
                    break;
                case "OnUpdatedFriendList":
                    Friends = ((List<object[]>)m[1]).Select(f => new FriendInfo { Name = (string)f[0], IsOnline = (bool)f[1], Room = (string)f[2] }).ToList();
                    Engine.Broadcast(kind);
                    break;
                case "RPC": Execute(PhotonView.Find((int)m[1]), (string)m[2], (object[])m[3]); break;
                case "Instantiate": Spawn(m); break;
                default:
                    if (m.Length > 1) Broadcast(kind, m[1]);
                    else Engine.Broadcast(kind);
                    break;
            }
        }
    }
}
