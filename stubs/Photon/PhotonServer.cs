// Stand-in for Photon PUN 1.x's game server, which runs in-process: one room, simulated other players, and the calls the host and tests make.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PhotonServer
{
    public class Message
    {
        public PhotonPlayer Target;
        public int ViewID;
        public string Method;
    }

    internal const double ClockStart = 4000.0;

    public static readonly List<Message> Sent = new List<Message>();
    public static int Ping = 50;
    public static bool Full;

    internal static PhotonRoom room;

    public static PhotonPlayer AddPlayer()
    {
        if (room == null)
        {
            room = new PhotonRoom(new RoomOptions { maxPlayers = 10 });
        }
        if (room.IsFull)
        {
            return null;
        }
        PhotonPlayer player = new PhotonPlayer();
        room.Join(player);
        if (room == PhotonNetwork.Room)
        {
            Engine.SendToAll("OnPhotonPlayerConnected", player);
        }
        return player;
    }

    public static void RemovePlayer(PhotonPlayer player)
    {
        if (room == null || !room.players.Contains(player))
        {
            return;
        }
        bool here = room == PhotonNetwork.Room;
        if (room.master == player)
        {
            PhotonPlayer next = room.players.Where(p => p != player).OrderBy(p => p.ID).FirstOrDefault();
            PhotonNetwork.SwitchMaster(room, next);
        }
        if (here)
        {
            PhotonNetwork.DestroyPlayerObjects(player.ID);
        }
        room.Leave(player);
        if (room.players.Count == 0)
        {
            room = null;
        }
        if (here)
        {
            Engine.SendToAll("OnPhotonPlayerDisconnected", player);
        }
    }

    public static GameObject InstantiateFor(PhotonPlayer player, string prefabName, Vector3 position, Quaternion rotation)
    {
        return PhotonNetwork.Spawn(prefabName, position, rotation, player.ID, player.ID);
    }

    public static void Disconnect()
    {
        if (PhotonNetwork.offlineMode || PhotonNetwork.state == PhotonNetwork.State.Disconnected)
        {
            return;
        }
        PhotonNetwork.generation++;
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.state = PhotonNetwork.State.Disconnected;
        Engine.SendToAll("OnDisconnectedFromPhoton");
    }

    public static void Reset()
    {
        PhotonNetwork.Reset();
        Sent.Clear();
        Ping = 50;
        Full = false;
        room = null;
    }

    internal static void Record(PhotonPlayer target, PhotonView view, string method)
    {
        Sent.Add(new Message { Target = target, ViewID = view.viewID, Method = method });
    }
}

internal class PhotonRoom
{
    public readonly int maxPlayers;
    public readonly bool isVisible;
    public readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    public PhotonPlayer master;
    private int nextId = 1;

    public PhotonRoom(RoomOptions options)
    {
        maxPlayers = options == null ? 0 : options.maxPlayers;
        isVisible = options == null || options.isVisible;
    }

    public bool IsFull
    {
        get { return maxPlayers > 0 && players.Count >= maxPlayers; }
    }

    public void Join(PhotonPlayer player)
    {
        player.ID = nextId++;
        players.Add(player);
        if (master == null)
        {
            master = player;
        }
    }

    public void Leave(PhotonPlayer player)
    {
        players.Remove(player);
        if (master == player)
        {
            master = players.OrderBy(p => p.ID).FirstOrDefault();
        }
    }
}
