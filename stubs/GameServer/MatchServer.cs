// Stand-in for the game's PvP match server (it can't be had here), as P2PMgr and the SelriRex
// messages talk to it over TCP. Each message on the wire follows a 4-byte big-endian count of its
// bytes; integers are big-endian; a String8/String16 is a 1-/2-byte count and UTF-8.
//   front port (60000): sends a redirect at once (0xFF, Int32 port, String8 host) to the room port.
//   room port (60001), CommMsg (0x01) header both ways: 0x01, Int32 dest, Int32 source,
//   Int32 result (0 = OK), 8 reserved bytes, Int32 message id; then the body:
//     login 2 (Int64 uid, String16 token from player/login) -> 3
//     match 16 (Int32 appId, Byte players, Byte room) -> 17 (String16 room id, Byte n,
//       n x (Int64 uid, Int32 cid, Int32 eid)), once that many players ask for the same room;
//       result 1 when the room hasn't filled within MatchWait
//     ready 18 -> 19 to every player of the match once all of them still connected are ready
//     offline 10 (Int64 uid) to the others when a matched player's connection drops
//   P2P (0x02) action relay: 0x02, 0x01, Byte n, n x (Int64 uid, Int32 cid, Int32 eid) targets,
//     Int32 0, then Int32 message id and the body; each target of the sender's match gets 0x02,
//     Byte 1, Int64 uid, Int32 cid, Int32 eid of the sender, Int32 0, then the same id and body.
// A match always holds the count the game asks for (4): PvPPanel shows three rivals and
// MatchResponse waits for the other players' details, so a smaller match can't be raced.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
    public class MatchServer
    {
        private const byte CommMsg = 0x01;
        private const byte P2P = 0x02;
        private const byte Redir = 0xFF;
        private const uint Login = 2, LoginReply = 3, Offline = 10, Match = 16, MatchReply = 17, Ready = 18, ReadyReply = 19;
        private const uint Failed = 1;
        // shorter than the game's own 90 s match timeout, so a player who gave up is never matched
        private static readonly TimeSpan MatchWait = TimeSpan.FromSeconds(60);

        private readonly GameApi api;
        private readonly string host;
        private readonly TcpListener front;
        private readonly TcpListener rooms;
        private readonly int roomPort;
        private readonly object gate = new object();
        private readonly List<Session> sessions = new List<Session>();
        // players waiting for a match, by appId/room/players
        private readonly Dictionary<string, List<Session>> waiting = new Dictionary<string, List<Session>>();
        private uint serial;

        public MatchServer(GameApi api, string host, int port, int roomPort)
        {
            this.api = api;
            this.host = host;
            this.roomPort = roomPort;
            front = new TcpListener(IPAddress.Loopback, port);
            rooms = new TcpListener(IPAddress.Loopback, roomPort);
        }

        public void Start()
        {
            front.Start();
            rooms.Start();
            _ = Accept(front, Redirect);
            _ = Accept(rooms, Serve);
        }

        public void Stop()
        {
            front.Stop();
            rooms.Stop();
            lock (gate)
            {
                foreach (Session s in sessions)
                    s.Client.Close();
            }
        }

        private static async Task Accept(TcpListener listener, Func<TcpClient, Task> serve)
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException) { return; }
                _ = serve(client);
            }
        }

        private async Task Redirect(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                byte[] message = new Writer().Byte(Redir).Int32((uint)roomPort).String8(host).Frame();
                await stream.WriteAsync(message);
                // the game closes this connection once it has read the redirect
                try { while (await stream.ReadAsync(new byte[256]) > 0) { } }
                catch (IOException) { }
            }
        }

        private async Task Serve(TcpClient client)
        {
            var s = new Session { Client = client, Stream = client.GetStream() };
            lock (gate)
            {
                s.Cid = ++serial;
                sessions.Add(s);
            }
            try
            {
                byte[] count = new byte[4];
                while (true)
                {
                    await s.Stream.ReadExactlyAsync(count);
                    byte[] message = new byte[BinaryPrimitives.ReadInt32BigEndian(count)];
                    await s.Stream.ReadExactlyAsync(message);
                    lock (gate)
                        Handle(s, message);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
            finally
            {
                lock (gate)
                    Drop(s);
                client.Close();
            }
        }

        private void Handle(Session s, byte[] message)
        {
            var r = new Reader(message);
            byte proto = r.Byte();
            if (proto == P2P)
            {
                Relay(s, r);
                return;
            }
            if (proto != CommMsg)
                return;
            r.Skip(4 + 4 + 4 + 8);
            uint id = r.Int32();
            if (id == Login)
            {
                ulong uid = r.Int64();
                string token = r.String16();
                s.LoggedIn = api.CheckToken(uid, token);
                s.Uid = uid;
                Send(s, Comm(s.LoggedIn ? 0 : Failed, LoginReply));
            }
            else if (id == Match)
            {
                uint appId = r.Int32();
                int players = r.Byte();
                int room = r.Byte();
                if (!s.LoggedIn)
                {
                    Send(s, Comm(Failed, MatchReply));
                    return;
                }
                Queue(s, appId + "/" + room + "/" + players, players);
            }
            else if (id == Ready)
            {
                if (s.Match == null)
                {
                    Send(s, Comm(Failed, ReadyReply));
                    return;
                }
                s.Match.Ready.Add(s);
                if (s.Match.Started)
                    Send(s, Comm(0, ReadyReply));
                else
                    TryStart(s.Match);
            }
        }

        private void Queue(Session s, string key, int players)
        {
            if (s.WaitKey != null)
                return;
            if (!waiting.TryGetValue(key, out var queue))
                waiting[key] = queue = new List<Session>();
            queue.Add(s);
            s.WaitKey = key;
            uint ticket = ++s.WaitTicket;
            _ = Expire(s, ticket);
            if (queue.Count < players)
                return;

            var match = new MatchRoom { Players = queue.Take(players).ToList() };
            queue.RemoveRange(0, players);
            match.Room = api.OpenRoom(match.Players.Select(p => p.Uid).ToList());
            var reply = Comm(0, MatchReply).String16(match.Room.Id).Byte((byte)players);
            for (int i = 0; i < match.Players.Count; i++)
            {
                Session p = match.Players[i];
                p.WaitKey = null;
                p.Match = match;
                p.Eid = (uint)(i + 1);
                reply.Int64(p.Uid).Int32(p.Cid).Int32(p.Eid);
            }
            byte[] bytes = reply.Frame();
            foreach (Session p in match.Players)
                SendFrame(p, bytes);
        }

        private async Task Expire(Session s, uint ticket)
        {
            await Task.Delay(MatchWait);
            lock (gate)
            {
                if (s.WaitKey == null || s.WaitTicket != ticket)
                    return;
                waiting[s.WaitKey].Remove(s);
                s.WaitKey = null;
                Send(s, Comm(Failed, MatchReply));
            }
        }

        // The race starts for everyone at once: when each player still connected is ready.
        private void TryStart(MatchRoom match)
        {
            var present = match.Players.Where(p => !p.Gone).ToList();
            if (present.Count == 0 || !present.All(match.Ready.Contains))
                return;
            match.Started = true;
            foreach (Session p in present)
                Send(p, Comm(0, ReadyReply));
        }

        private void Relay(Session s, Reader r)
        {
            r.Byte();
            int n = r.Byte();
            var targets = new List<(ulong uid, uint cid)>();
            for (int i = 0; i < n; i++)
            {
                ulong uid = r.Int64();
                uint cid = r.Int32();
                r.Int32();
                targets.Add((uid, cid));
            }
            r.Int32();
            if (s.Match == null)
                return;
            byte[] bytes = new Writer().Byte(P2P).Byte(1).Int64(s.Uid).Int32(s.Cid).Int32(s.Eid).Int32(0).Rest(r).Frame();
            foreach (Session p in s.Match.Players)
            {
                if (p != s && !p.Gone && targets.Contains((p.Uid, p.Cid)))
                    SendFrame(p, bytes);
            }
        }

        private void Drop(Session s)
        {
            s.Gone = true;
            sessions.Remove(s);
            if (s.WaitKey != null)
            {
                waiting[s.WaitKey].Remove(s);
                s.WaitKey = null;
            }
            MatchRoom match = s.Match;
            if (match == null)
                return;
            byte[] offline = Comm(0, Offline).Int64(s.Uid).Frame();
            foreach (Session p in match.Players)
            {
                if (!p.Gone)
                    SendFrame(p, offline);
            }
            if (!match.Started)
                TryStart(match);
        }

        private static Writer Comm(uint result, uint id)
        {
            return new Writer().Byte(CommMsg).Int32(0).Int32(0).Int32(result).Int32(0).Int32(0).Int32(id);
        }

        private static void Send(Session s, Writer message)
        {
            SendFrame(s, message.Frame());
        }

        private static void SendFrame(Session s, byte[] frame)
        {
            try { s.Stream.Write(frame, 0, frame.Length); }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
        }

        private class Session
        {
            public TcpClient Client;
            public NetworkStream Stream;
            public ulong Uid;
            public uint Cid, Eid;
            public bool LoggedIn, Gone;
            public string WaitKey;
            public uint WaitTicket;
            public MatchRoom Match;
        }

        private class MatchRoom
        {
            public PvpRoom Room;
            public List<Session> Players;
            public HashSet<Session> Ready = new HashSet<Session>();
            public bool Started;
        }

        private class Reader
        {
            private readonly byte[] bytes;
            public int Position;

            public Reader(byte[] bytes) { this.bytes = bytes; }

            public byte Byte() { return bytes[Position++]; }
            public void Skip(int count) { Position += count; }
            public uint Int32() { uint v = BinaryPrimitives.ReadUInt32BigEndian(bytes.AsSpan(Position)); Position += 4; return v; }
            public ulong Int64() { ulong v = BinaryPrimitives.ReadUInt64BigEndian(bytes.AsSpan(Position)); Position += 8; return v; }
            public string String16()
            {
                int count = BinaryPrimitives.ReadUInt16BigEndian(bytes.AsSpan(Position));
                string v = Encoding.UTF8.GetString(bytes, Position + 2, count);
                Position += 2 + count;
                return v;
            }
            public ReadOnlySpan<byte> Rest() { return bytes.AsSpan(Position); }
        }

        private class Writer
        {
            private readonly MemoryStream stream = new MemoryStream();

            public Writer Byte(byte v) { stream.WriteByte(v); return this; }
            public Writer Int32(uint v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteUInt32BigEndian(b, v); stream.Write(b); return this; }
            public Writer Int64(ulong v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteUInt64BigEndian(b, v); stream.Write(b); return this; }
            public Writer String8(string v) { byte[] b = Encoding.UTF8.GetBytes(v); stream.WriteByte((byte)b.Length); stream.Write(b); return this; }
            public Writer String16(string v)
            {
                byte[] b = Encoding.UTF8.GetBytes(v);
                Span<byte> count = stackalloc byte[2];
                BinaryPrimitives.WriteUInt16BigEndian(count, (ushort)b.Length);
                stream.Write(count);
                stream.Write(b);
                return this;
            }
            public Writer Rest(Reader r) { stream.Write(r.Rest()); return this; }

            // the message after its 4-byte big-endian count
            public byte[] Frame()
            {
                byte[] message = stream.ToArray();
                byte[] frame = new byte[4 + message.Length];
                BinaryPrimitives.WriteInt32BigEndian(frame, message.Length);
                message.CopyTo(frame, 4);
                return frame;
            }
        }
    }
}
