// Stand-in for the Photon cloud: regions, lobby, rooms, actors, properties, buffered events, friends and the clock, shared by all devices of a run.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhotonServer
{
    public class GameServer
    {
        public class Client
        {
            public int Id;
            public string UserId = "";
            public int Region;
            public Room Room;
            public int Actor;
            public Dictionary<object, object> Props = new Dictionary<object, object>();
            public List<(int tick, object[] message)> Outbox = new List<(int, object[])>();
        }

        public class Room
        {
            public string Name;
            public int Region;
            public bool IsOpen = true, IsVisible = true;
            public int MaxPlayers;
            public Dictionary<object, object> Props = new Dictionary<object, object>();
            public string[] LobbyProps = new string[0];
            public List<Client> Actors = new List<Client>();
            public int Master, NextActor = 1;
            public List<(int actor, object[] message)> Buffer = new List<(int, object[])>();
        }

        readonly Dictionary<int, Client> clients = new Dictionary<int, Client>();
        readonly List<Room> rooms = new List<Room>();
        int nextClient = 1, tick;

        // the server's clock, advanced by the devices' frames
        public double Time;

        /// <summary>
        /// The clock moves only by the seconds the devices report, unlike Photon's server clock,
        /// which follows real time.
        /// </summary>
        public void Advance(double seconds)
        {
            Time += seconds;
            tick++;
        }

        void Send(Client c, params object[] message) { c.Outbox.Add((tick, message)); }

        // what was sent before this frame began
        public List<object[]> Poll(int client)
        {
            if (!clients.TryGetValue(client, out Client c)) return new List<object[]>();
            List<object[]> due = c.Outbox.Where(m => m.tick < tick).Select(m => m.message).ToList();
            c.Outbox.RemoveAll(m => m.tick < tick);
            return due;
        }

        public int Connect(int region, string userId)
        {
            Client c = new Client { Id = nextClient++, Region = region, UserId = userId ?? "" };
            clients[c.Id] = c;
            Send(c, "OnConnectedToMaster");
            return c.Id;
        }

        public void Disconnect(int client)
        {
            LeaveRoom(client);
            clients.Remove(client);
        }

        public void SetUserId(int client, string userId)
        {
            if (clients.TryGetValue(client, out Client c)) c.UserId = userId ?? "";
        }

        public int CountOfPlayers(int region) { return clients.Values.Count(c => c.Region == region); }

        public void JoinLobby(int client)
        {
            Send(clients[client], "OnJoinedLobby");
        }

        // the rooms a lobby lists: visible ones of the region, with their lobby properties
        public List<object[]> RoomList(int client)
        {
            Client c = clients[client];
            return rooms.Where(r => r.Region == c.Region && r.IsVisible).Select(Info).ToList();
        }

        static object[] Info(Room r)
        {
            Dictionary<object, object> lobby = r.Props.Where(p => r.LobbyProps.Contains(p.Key as string)).ToDictionary(p => p.Key, p => p.Value);
            return new object[] { r.Name, r.Actors.Count, r.MaxPlayers, r.IsOpen, r.IsVisible, lobby };
        }

        public object[] RoomInfo(int client)
        {
            return clients.TryGetValue(client, out Client c) && c.Room != null ? Info(c.Room) : null;
        }

        public void CreateRoom(int client, string name, bool isVisible, int maxPlayers, Dictionary<object, object> props, string[] lobbyProps)
        {
            Client c = clients[client];
            if (rooms.Any(r => r.Region == c.Region && r.Name == name))
            {
                Send(c, "OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exist." });
                return;
            }
            // A null name is stored as given, so a second null-named room in the region fails as a
            // duplicate; the Photon server instead generates a unique name for a room created
            // without one.
            Room room = new Room { Name = name, Region = c.Region, IsVisible = isVisible, MaxPlayers = maxPlayers, Props = new Dictionary<object, object>(props), LobbyProps = lobbyProps ?? new string[0] };
            rooms.Add(room);
            Send(c, "OnCreatedRoom");
            Join(c, room);
        }

        public void JoinRoom(int client, string name)
        {
            Client c = clients[client];
            Room room = rooms.FirstOrDefault(r => r.Region == c.Region && r.Name == name);
            if (room == null) Send(c, "OnPhotonJoinRoomFailed", new object[] { (short)32758, "Game does not exist" });
            else if (!room.IsOpen) Send(c, "OnPhotonJoinRoomFailed", new object[] { (short)32764, "Game closed" });
            else if (room.MaxPlayers > 0 && room.Actors.Count >= room.MaxPlayers) Send(c, "OnPhotonJoinRoomFailed", new object[] { (short)32765, "Game full" });
            else Join(c, room);
        }

        // only open, visible rooms of the region that are not full and hold the expected properties
        public void JoinRandomRoom(int client, Dictionary<object, object> expected, int maxPlayers)
        {
            Client c = clients[client];
            Room room = rooms.FirstOrDefault(r => r.Region == c.Region && r.IsOpen && r.IsVisible
                && (r.MaxPlayers == 0 || r.Actors.Count < r.MaxPlayers)
                && (maxPlayers == 0 || r.MaxPlayers == maxPlayers)
                && expected.All(p => r.Props.TryGetValue(p.Key, out object v) && Equals(v, p.Value)));
            if (room == null) Send(c, "OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
            else Join(c, room);
        }

        void Join(Client c, Room room)
        {
            c.Room = room;
            c.Actor = room.NextActor++;
            if (room.Actors.Count == 0) room.Master = c.Actor;
            room.Actors.Add(c);
            Send(c, "OnJoinedRoom");
            foreach ((int actor, object[] message) in room.Buffer) Send(c, message);
            foreach (Client other in room.Actors.Where(o => o != c)) Send(other, "OnPhotonPlayerConnected", c.Actor);
        }

        public void LeaveRoom(int client)
        {
            if (!clients.TryGetValue(client, out Client c) || c.Room == null) return;
            Room room = c.Room;
            room.Actors.Remove(c);
            room.Buffer.RemoveAll(b => b.actor == c.Actor);
            c.Room = null;
            int left = c.Actor;
            c.Actor = 0;
            if (room.Actors.Count == 0)
            {
                rooms.Remove(room);
                return;
            }
            if (room.Master == left) SetMaster(room, room.Actors.Min(a => a.Actor));
            foreach (Client other in room.Actors) Send(other, "OnPhotonPlayerDisconnected", left);
        }

        void SetMaster(Room room, int actor)
        {
            room.Master = actor;
            foreach (Client other in room.Actors) Send(other, "OnMasterClientSwitched", actor);
        }

        public void SetMasterClient(int client, int actor)
        {
            Client c = clients[client];
            if (c.Room != null && c.Room.Master != actor && c.Room.Actors.Any(a => a.Actor == actor)) SetMaster(c.Room, actor);
        }

        public int Master(int client) { return clients.TryGetValue(client, out Client c) && c.Room != null ? c.Room.Master : 0; }

        public int Actor(int client) { return clients.TryGetValue(client, out Client c) ? c.Actor : 0; }

        // the actors of the client's room, in joining order: number, user id, properties
        public List<object[]> Players(int client)
        {
            if (!clients.TryGetValue(client, out Client c) || c.Room == null) return new List<object[]>();
            return c.Room.Actors.Select(a => new object[] { a.Actor, a.UserId, a.Props }).ToList();
        }

        public void SetRoomOpen(int client, bool isOpen, bool isVisible)
        {
            if (clients.TryGetValue(client, out Client c) && c.Room != null)
            {
                c.Room.IsOpen = isOpen;
                c.Room.IsVisible = isVisible;
            }
        }

        // sets properties of an actor in the client's room (its own when actor is 0)
        public void SetPlayerProps(int client, int actor, Dictionary<object, object> props)
        {
            if (!clients.TryGetValue(client, out Client c)) return;
            Client target = actor == 0 || c.Room == null ? c : c.Room.Actors.FirstOrDefault(a => a.Actor == actor);
            if (target == null) return;
            foreach (KeyValuePair<object, object> p in props) target.Props[p.Key] = p.Value;
            if (c.Room != null)
                foreach (Client other in c.Room.Actors) Send(other, "OnPhotonPlayerPropertiesChanged", target.Actor, props);
        }

        // an RPC or instantiation: to the others in the room, kept for later joiners when buffered
        public void RaiseEvent(int client, object[] message, bool buffered)
        {
            if (!clients.TryGetValue(client, out Client c) || c.Room == null) return;
            foreach (Client other in c.Room.Actors.Where(o => o != c)) Send(other, message);
            if (buffered) c.Room.Buffer.Add((c.Actor, message));
        }

        public void FindFriends(int client, string[] names)
        {
            Client c = clients[client];
            List<object[]> found = names.Select(n =>
            {
                Client f = clients.Values.FirstOrDefault(o => o.UserId == n);
                return new object[] { n, f != null, f?.Room?.Name ?? "" };
            }).ToList();
            Send(c, "OnUpdatedFriendList", found);
        }
    }
}
