// Stand-in for PUN classic's client types: players, rooms, views, options, enums and Photon's Hashtable.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    // a missing key reads as null, as in Photon's Hashtable
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }
        public Hashtable(IDictionary<object, object> source) : base(source) { }

        public new object this[object key]
        {
            get { return TryGetValue(key, out object v) ? v : null; }
            set { base[key] = value; }
        }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }

    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
        public virtual void OnDisconnectedFromPhoton() { }
        public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient) { }
    }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum PhotonLogLevel { ErrorsOnly, Informational, Full }

public enum CloudRegionCode { eu = 0, us = 1, asia = 2, jp = 3, none = 4, au = 5, usw = 6, sa = 7, cae = 8, kr = 9, @in = 10, ru = 11, rue = 12 }

public class NetworkingPeer
{
    public CloudRegionCode CloudRegion = CloudRegionCode.none;
}

public class TypedLobby
{
}

public class RoomOptions
{
    public bool IsVisible = true;
    public byte MaxPlayers;
    /// <summary>
    /// Not read in this stub, where each player's user id reaches the others through the player
    /// list anyway; in PUN the others see user ids only when it is true.
    /// </summary>
    public bool PublishUserId;
    public string[] CustomRoomPropertiesForLobby = new string[0];
    public ExitGames.Client.Photon.Hashtable CustomRoomProperties;
}

public class RoomInfo
{
    public string Name { get; protected set; }
    public int PlayerCount { get; protected set; }
    public byte MaxPlayers { get; protected set; }
    public virtual bool IsOpen { get; set; }
    public virtual bool IsVisible { get; set; }
    public ExitGames.Client.Photon.Hashtable CustomProperties { get; protected set; }

    internal RoomInfo(object[] info)
    {
        Name = (string)info[0];
        PlayerCount = (int)info[1];
        MaxPlayers = (byte)(int)info[2];
        IsOpen = (bool)info[3];
        IsVisible = (bool)info[4];
        CustomProperties = new ExitGames.Client.Photon.Hashtable((Dictionary<object, object>)info[5]);
    }
}

// the room the device is in: open and visible are read from and written to the server
public class Room : RoomInfo
{
    /// <summary>
    /// PlayerCount keeps the value read when the room was joined, whereas PUN's Room counts the
    /// current player list, so it follows players joining and leaving.
    /// </summary>
    internal Room(object[] info) : base(info) { }

    object[] Current { get { return PhotonNetwork.Server.RoomInfo(PhotonNetwork.client) ?? new object[] { Name, 0, 0, false, false, null }; } }

    public override bool IsOpen
    {
        get { return PhotonNetwork.Server == null ? false : (bool)Current[3]; }
        set { if (PhotonNetwork.Server != null) PhotonNetwork.Server.SetRoomOpen(PhotonNetwork.client, value, IsVisible); }
    }

    public override bool IsVisible
    {
        get { return PhotonNetwork.Server == null ? false : (bool)Current[4]; }
        set { if (PhotonNetwork.Server != null) PhotonNetwork.Server.SetRoomOpen(PhotonNetwork.client, IsOpen, value); }
    }
}

public class FriendInfo
{
    public string Name { get; internal set; }
    public bool IsOnline { get; internal set; }
    public string Room { get; internal set; }
    public bool IsInRoom { get { return IsOnline && !string.IsNullOrEmpty(Room); } }
}

public class PhotonPlayer
{
    string nickName = "";
    internal ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable();

    public int ID { get; internal set; }
    public bool IsLocal { get; private set; }

    internal PhotonPlayer(bool isLocal, int id, string name)
    {
        IsLocal = isLocal;
        ID = id;
        nickName = name;
    }

    public string NickName
    {
        get { return nickName; }
        set
        {
            nickName = value ?? "";
            if (IsLocal && PhotonNetwork.client != 0) PhotonNetwork.Server.SetUserId(PhotonNetwork.client, nickName);
        }
    }

    public bool IsMasterClient { get { return PhotonNetwork.masterClient == this; } }

    public ExitGames.Client.Photon.Hashtable CustomProperties { get { return PhotonNetwork.Refresh(this).props; } }

    /// <summary>
    /// expected and webForward are ignored here, so every call overwrites; PUN applies the change
    /// only if the server still holds the expected values, and can forward it to web hooks.
    /// </summary>
    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable properties, ExitGames.Client.Photon.Hashtable expected = null, bool webForward = false)
    {
        foreach (KeyValuePair<object, object> p in properties) props[p.Key] = p.Value;
        if (PhotonNetwork.client != 0 && (IsLocal || PhotonNetwork.inRoom))
            PhotonNetwork.Server.SetPlayerProps(PhotonNetwork.client, IsLocal ? 0 : ID, new Dictionary<object, object>(properties));
    }

    public override string ToString() { return "#" + ID + " '" + nickName + "'"; }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    public int ownerId;

    public bool isSceneView { get { return ownerId == 0; } }
    public bool isMine { get { return isSceneView ? !PhotonNetwork.inRoom || PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID; } }
    public PhotonPlayer owner { get { return isSceneView ? PhotonNetwork.masterClient : PhotonNetwork.PlayerFor(ownerId); } }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.RPC(this, methodName, target, parameters ?? new object[0]);
    }

    public static PhotonView Find(int viewID)
    {
        return UnityEngine.Object.FindObjectsOfType<PhotonView>().FirstOrDefault(v => v.viewID == viewID);
    }
}

public static class SceneManagerHelper
{
    public static string ActiveSceneName { get { return Engine.ActiveScene; } }
    public static int ActiveSceneBuildIndex { get { return Engine.ActiveSceneIndex; } }
}
