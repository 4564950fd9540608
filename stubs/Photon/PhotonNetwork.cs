// Stand-in for Photon PUN 1.x's PhotonNetwork: connection, rooms, players, instantiation and RPCs; the server runs in-process (PhotonServer).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PhotonNetwork
{
    internal enum State
    {
        Disconnected,
        Connecting,
        Lobby,
        Joining,
        InRoom,
        Disconnecting
    }

    private class Spawned
    {
        public GameObject go;
        public int creatorId;
    }

    internal static State state;
    internal static int generation;
    private static bool isOfflineMode;
    private static PhotonRoom offlineRoom;
    private static readonly PhotonPlayer local = new PhotonPlayer { ID = -1 };
    private static readonly List<Spawned> spawned = new List<Spawned>();
    private static readonly List<PhotonView> views = new List<PhotonView>();
    private static readonly Dictionary<int, int> lastSubId = new Dictionary<int, int>();

    public static PhotonPlayer player
    {
        get { return local; }
    }

    public static bool connected
    {
        get { return isOfflineMode || state == State.Lobby || state == State.Joining || state == State.InRoom; }
    }

    public static bool offlineMode
    {
        get { return isOfflineMode; }
        // Switching offline mode on while connected is skipped silently, whereas PUN logs an
        // error.
        set
        {
            if (value == isOfflineMode)
            {
                return;
            }
            if (value && connected)
            {
                return;
            }
            if (state != State.Disconnected)
            {
                state = State.Disconnected;
                generation++;
            }
            isOfflineMode = value;
            offlineRoom = null;
            spawned.Clear();
            local.ID = -1;
        }
    }

    public static bool isMasterClient
    {
        get { return isOfflineMode || (Room != null && Room.master == local); }
    }

    public static PhotonPlayer[] playerList
    {
        get { return Room == null ? new[] { local } : Room.players.OrderBy(p => p.ID).ToArray(); }
    }

    public static PhotonPlayer[] otherPlayers
    {
        get { return Room == null ? new PhotonPlayer[0] : Room.players.Where(p => p != local).OrderBy(p => p.ID).ToArray(); }
    }

    public static double time
    {
        get
        {
            if (isOfflineMode)
            {
                return Time.time;
            }
            return connected ? Time.time + PhotonServer.ClockStart : 0;
        }
    }

    internal static PhotonRoom Room
    {
        get { return isOfflineMode ? offlineRoom : state == State.InRoom ? PhotonServer.room : null; }
    }

    public static int GetPing()
    {
        return PhotonServer.Ping;
    }

    /// <summary>
    /// gameVersion is ignored, while PUN uses it to keep players of different versions apart.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (state != State.Disconnected)
        {
            return false;
        }
        offlineMode = false;
        if (PhotonServer.Full)
        {
            Later(() => Engine.SendToAll("OnPhotonMaxCccuReached"));
            return true;
        }
        state = State.Connecting;
        Later(() =>
        {
            state = State.Lobby;
            Engine.SendToAll("OnJoinedLobby");
        });
        return true;
    }

    public static bool JoinRandomRoom()
    {
        if (isOfflineMode)
        {
            return EnterOfflineRoom(null);
        }
        if (state != State.Lobby)
        {
            return false;
        }
        state = State.Joining;
        Later(() =>
        {
            PhotonRoom room = PhotonServer.room;
            if (room != null && room.isVisible && !room.IsFull)
            {
                JoinServerRoom(room);
            }
            else
            {
                state = State.Lobby;
                Engine.SendToAll("OnPhotonRandomJoinFailed");
            }
        });
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby = null)
    {
        if (isOfflineMode)
        {
            return EnterOfflineRoom(roomOptions);
        }
        if (state != State.Lobby)
        {
            return false;
        }
        state = State.Joining;
        Later(() =>
        {
            PhotonServer.room = new PhotonRoom(roomOptions);
            JoinServerRoom(PhotonServer.room);
        });
        return true;
    }

    /// <summary>
    /// group is ignored, while PUN sends the instantiation to that interest group.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        if (Room == null)
        {
            return null;
        }
        return Spawn(prefabName, position, rotation, local.ID, local.ID);
    }

    /// <summary>
    /// data is dropped, while PUN hands it to the new object as its instantiation data; group is
    /// ignored too.
    /// </summary>
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        if (Room == null || !isMasterClient)
        {
            return null;
        }
        return Spawn(prefabName, position, rotation, 0, 0);
    }

    /// <summary>
    /// Any object given is destroyed with no ownership check, while PUN refuses objects that the
    /// caller neither owns nor controls as master client.
    /// </summary>
    public static void Destroy(GameObject targetGo)
    {
        spawned.RemoveAll(s => ReferenceEquals(s.go, targetGo));
        UnityEngine.Object.Destroy(targetGo);
    }

    public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
    {
        if (isOfflineMode || Room == null || !isMasterClient)
        {
            return false;
        }
        return SwitchMaster(Room, masterClientPlayer);
    }

    public static void Disconnect()
    {
        if (isOfflineMode)
        {
            isOfflineMode = false;
            LeaveRoom();
            Engine.SendToAll("OnDisconnectedFromPhoton");
            return;
        }
        if (state == State.Disconnected || state == State.Disconnecting)
        {
            return;
        }
        state = State.Disconnecting;
        generation++;
        Later(() =>
        {
            LeaveRoom();
            state = State.Disconnected;
            Engine.SendToAll("OnDisconnectedFromPhoton");
        });
    }

    internal static void Later(Action action)
    {
        int current = generation;
        Engine.Later(() =>
        {
            if (current == generation)
            {
                action();
            }
        });
    }

    internal static PhotonPlayer FindPlayer(int id)
    {
        PhotonRoom room = Room;
        return room == null ? null : room.players.FirstOrDefault(p => p.ID == id);
    }

    private static bool EnterOfflineRoom(RoomOptions roomOptions)
    {
        if (offlineRoom != null)
        {
            return false;
        }
        offlineRoom = new PhotonRoom(roomOptions);
        offlineRoom.Join(local);
        Engine.SendToAll("OnJoinedRoom");
        return true;
    }

    private static void JoinServerRoom(PhotonRoom room)
    {
        room.Join(local);
        state = State.InRoom;
        Engine.SendToAll("OnJoinedRoom");
    }

    internal static void LeaveRoom()
    {
        PhotonRoom room = PhotonServer.room;
        if (room != null && room.players.Contains(local))
        {
            room.Leave(local);
            if (room.players.Count == 0)
            {
                PhotonServer.room = null;
            }
        }
        offlineRoom = null;
        foreach (Spawned s in spawned)
        {
            if (s.go != null)
            {
                UnityEngine.Object.Destroy(s.go);
            }
        }
        spawned.Clear();
        local.ID = -1;
    }

    internal static bool SwitchMaster(PhotonRoom room, PhotonPlayer newMaster)
    {
        if (newMaster == null || room.master == newMaster || !room.players.Contains(newMaster))
        {
            return false;
        }
        room.master = newMaster;
        if (room == Room)
        {
            Engine.SendToAll("OnMasterClientSwitched", newMaster);
        }
        return true;
    }

    internal static void DestroyPlayerObjects(int playerId)
    {
        foreach (Spawned s in spawned.Where(s => s.creatorId == playerId).ToList())
        {
            Destroy(s.go);
        }
    }

    internal static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int ownerId, int creatorId)
    {
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            return null;
        }
        GameObject go = Engine.Clone(prefab, position, rotation, false) as GameObject;
        List<PhotonView> found = new List<PhotonView>();
        CollectViews(go.transform, found);
        foreach (PhotonView view in found)
        {
            view.ownerId = ownerId;
            view.viewID = AllocateViewID(ownerId);
            views.Add(view);
        }
        spawned.Add(new Spawned { go = go, creatorId = creatorId });
        Engine.Wake(go);
        return go;
    }

    private static void CollectViews(Transform t, List<PhotonView> found)
    {
        found.AddRange(t.GetComponents<PhotonView>());
        for (int i = 0; i < t.childCount; i++)
        {
            CollectViews(t.GetChild(i), found);
        }
    }

    private static int AllocateViewID(int ownerId)
    {
        views.RemoveAll(v => v == null);
        HashSet<int> used = new HashSet<int>(views.Select(v => v.viewID));
        used.UnionWith(Engine.All<PhotonView>().Select(v => v.viewID));
        int sub;
        lastSubId.TryGetValue(ownerId, out sub);
        for (int n = 0; n < 999; n++)
        {
            sub = sub % 999 + 1;
            int id = ownerId * 1000 + sub;
            if (!used.Contains(id))
            {
                lastSubId[ownerId] = sub;
                return id;
            }
        }
        throw new InvalidOperationException("AllocateViewID() failed. Player " + ownerId + " is out of view ids.");
    }

    /// <summary>
    /// target is never read, so All and AllViaServer both run the method locally at once; PUN runs
    /// an AllViaServer call locally only when the server relays it back.
    /// </summary>
    internal static void Rpc(PhotonView view, string methodName, PhotonTargets target, object[] args)
    {
        PhotonRoom room = Room;
        if (room == null)
        {
            return;
        }
        foreach (PhotonPlayer other in room.players.Where(p => p != local).OrderBy(p => p.ID))
        {
            PhotonServer.Record(other, view, methodName);
        }
        view.Execute(methodName, args, new PhotonMessageInfo(time));
    }

    internal static void Rpc(PhotonView view, string methodName, PhotonPlayer targetPlayer, object[] args)
    {
        if (Room == null || targetPlayer == null)
        {
            return;
        }
        if (targetPlayer == local)
        {
            view.Execute(methodName, args, new PhotonMessageInfo(time));
        }
        else
        {
            PhotonServer.Record(targetPlayer, view, methodName);
        }
    }

    internal static void Reset()
    {
        state = State.Disconnected;
        generation++;
        isOfflineMode = false;
        offlineRoom = null;
        local.ID = -1;
        spawned.Clear();
        views.Clear();
        lastSubId.Clear();
    }
}
