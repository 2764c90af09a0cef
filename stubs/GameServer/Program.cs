// Stand-in for the game's servers (they can't be had here): the HTTP game API that HttpUrl names
// (sign-in, mail, ranks, cloud backup, PvP player and room calls) and the resource server of the
// hot update, on 127.0.0.1:80, and the PvP match server of P2PMgr on 127.0.0.1:60000 (see
// MatchServer.cs). It keeps what it is sent in memory and answers from that; the mail it hands out
// and the resource files come from folders it is given. The rank boards (one a mode) close every
// GAME_RANK_PERIOD seconds (default a day, from midnight) and reward their players by rank.
//   dotnet run --project stubs/GameServer [mail folder] [resource folder]
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    public class Program
    {
        // The game API of the servers started last.
        public static GameApi Api { get; private set; }

        public static void Main(string[] args)
        {
            string here = AppContext.BaseDirectory;
            string mail = args.Length > 0 ? args[0] : Path.Combine(here, "mail");
            string res = args.Length > 1 ? args[1] : Path.Combine(here, "res");
            Start(mail, res, "http://127.0.0.1:80").WaitForShutdown();
        }

        public static WebApplication Start(string mailFolder, string resourceFolder, string url)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            WebApplication app = builder.Build();
            app.Urls.Add(url);
            string period = Environment.GetEnvironmentVariable("GAME_RANK_PERIOD");
            string table = Path.Combine(AppContext.BaseDirectory, "Config", "TrackBlockSegmentDifficulty.txt");
            var api = new GameApi(new Mailbox(mailFolder), GameApi.PvpMaps(table),
                TimeSpan.FromSeconds(string.IsNullOrEmpty(period) ? 86400 : double.Parse(period, CultureInfo.InvariantCulture)));
            api.Map(app);
            Api = api;
            if (Directory.Exists(resourceFolder))
                app.UseStaticFiles(new StaticFileOptions
                {
                    FileProvider = new PhysicalFileProvider(Path.GetFullPath(resourceFolder)),
                    ServeUnknownFileTypes = true,
                });
            app.Start();
            var match = new MatchServer(api, "match-server.example", 60000, 60001);
            match.Start();
            app.Lifetime.ApplicationStopping.Register(match.Stop);
            return app;
        }
    }

    // The mail to hand out: one JSON file a mail in the folder
    // ({"id":1,"name":"...","title":"...","text":"...","time":"...","itemid":1,"itemcount":1}).
    public class Mailbox
    {
        private readonly string folder;

        public Mailbox(string folder) { this.folder = folder; }

        public List<Dictionary<string, object>> Load()
        {
            var mails = new List<Dictionary<string, object>>();
            if (!Directory.Exists(folder)) return mails;
            foreach (string file in Directory.GetFiles(folder, "*.json").OrderBy(f => f))
                mails.Add(JsonSerializer.Deserialize<Dictionary<string, object>>(File.ReadAllText(file)));
            return mails;
        }
    }

    public class GameApi
    {
        private readonly Mailbox mailbox;
        private readonly object gate = new object();
        // sign-in: uid -> days claimed, and the date of the last claim
        private readonly Dictionary<string, int> signDays = new Dictionary<string, int>();
        private readonly Dictionary<string, DateTime> signDate = new Dictionary<string, DateTime>();
        // mail: uid -> ids taken
        private readonly Dictionary<string, HashSet<int>> mailTaken = new Dictionary<string, HashSet<int>>();
        // ranks: one board a mode, numbered as RankRewardPanel names the modes ("AdMode", "FarmMode",
        // "NSMode"): the adventure's, the endless runs' and PvP's; on each, uid -> best score and what
        // was sent with it
        private readonly Dictionary<string, Dictionary<string, object>>[] boards =
            { new Dictionary<string, Dictionary<string, object>>(), new Dictionary<string, Dictionary<string, object>>(), new Dictionary<string, Dictionary<string, object>>() };
        // cloud backup: uid -> the save game and its time
        private readonly Dictionary<string, string[]> backups = new Dictionary<string, string[]>();
        // the rank board's periods, from midnight of the day the server started; the period the
        // scores are of; uid -> rank rewards of closed boards not yet handed out
        private readonly TimeSpan boardPeriod;
        private readonly DateTime boardOrigin = DateTime.Today;
        private long boardIndex;
        private readonly Dictionary<string, List<Dictionary<string, object>>> rankRewards = new Dictionary<string, List<Dictionary<string, object>>>();
        // PvP: uid -> what the player sent at login; token -> uid; the uid that logged in last
        private readonly Dictionary<ulong, PvpPlayer> pvpPlayers = new Dictionary<ulong, PvpPlayer>();
        private readonly Dictionary<string, ulong> tokens = new Dictionary<string, ulong>();
        private ulong lastLogin;
        // PvP rooms the match server formed, by each of their players' tokens and by uid (the latest)
        private readonly Dictionary<string, PvpRoom> roomByToken = new Dictionary<string, PvpRoom>();
        private readonly Dictionary<ulong, PvpRoom> roomByUid = new Dictionary<ulong, PvpRoom>();
        private readonly List<int> pvpMaps;
        private int roomSerial;
        private readonly Random random = new Random();

        // The board's top ranks are rewarded with silver when it closes: rank 1 gets the most.
        private const int RewardedRanks = 10;
        private const int SilverPerRank = 100;
        // ranks/score names no mode: only the endless result sends it, so its scores are the endless board's.
        private const int EndlessBoard = 1;
        // EnvironmentDefine.EnvironmentStyle.PVP, the environmentType of the PvP maps
        private const int PvpEnvironment = 9;

        public GameApi(Mailbox mailbox, List<int> pvpMaps, TimeSpan boardPeriod)
        {
            this.mailbox = mailbox;
            this.pvpMaps = pvpMaps;
            this.boardPeriod = boardPeriod;
        }

        // The ids of the PvP maps: the rows of the game's TrackBlockSegmentDifficulty table whose
        // environmentType is the PvP style.
        public static List<int> PvpMaps(string table)
        {
            var maps = new List<int>();
            string[] lines = File.ReadAllLines(table);
            string[] header = lines[0].Split(',');
            int id = Array.IndexOf(header, "id");
            int environment = Array.IndexOf(header, "environmentType");
            foreach (string line in lines.Skip(1))
            {
                string[] cells = line.Split(',');
                if (cells.Length > environment && cells[environment] == PvpEnvironment.ToString())
                    maps.Add(int.Parse(cells[id]));
            }
            return maps;
        }

        public void Map(WebApplication app)
        {
            app.MapGet("/sign/sign", (string uid, int type) => Reply(Sign(uid, type)));
            app.MapGet("/mail/mailload", (string uid) => Reply(MailLoad(uid)));
            app.MapGet("/mail/receive", (string uid, int id) => Reply(MailReceive(uid, id)));
            app.MapGet("/ranks/score", (HttpRequest r) => Reply(RankScore(r.Query)));
            app.MapGet("/ranks/view", (string uid) => Reply(RankView(uid)));
            app.MapGet("/backup/down", (string uid) => Reply(BackupDown(uid)));
            app.MapPost("/backup/upload", async (HttpRequest r) =>
            {
                IFormCollection form = await r.ReadFormAsync();
                return Reply(BackupUpload(form["uid"], form["data"], form["time"]));
            });
            app.MapGet("/player/login", (HttpRequest r) => Reply(PlayerLogin(r.Query)));
            app.MapGet("/player/user", (ulong uid) => Reply(PlayerUser(uid)));
            app.MapGet("/rooms/clear", (double time, double length, string token) => Reply(RoomsClear(time, length, token)));
            app.MapGet("/rooms/randPlayer", (int count) => Reply(RandPlayer(count)));
        }

        private static IResult Reply(object body)
        {
            return Results.Text(JsonSerializer.Serialize(body), "application/json");
        }

        private static Dictionary<string, object> Status(string status)
        {
            return new Dictionary<string, object> { { "status", status } };
        }

        // type 0 asks which day's reward is due today; type 1 claims it. One claim a day, the
        // days running 1 to 7 and round again.
        public Dictionary<string, object> Sign(string uid, int type)
        {
            lock (gate)
            {
                int days = signDays.TryGetValue(uid, out int d) ? d : 0;
                bool signedToday = signDate.TryGetValue(uid, out DateTime last) && last == DateTime.Today;
                if (signedToday)
                    return Status("0");
                if (type == 1)
                {
                    signDays[uid] = days + 1;
                    signDate[uid] = DateTime.Today;
                    return Status("1");
                }
                var reply = Status("1");
                reply["day"] = days % 7 + 1;
                return reply;
            }
        }

        public Dictionary<string, object> MailLoad(string uid)
        {
            lock (gate)
            {
                HashSet<int> taken = mailTaken.TryGetValue(uid, out var t) ? t : new HashSet<int>();
                var list = new List<Dictionary<string, object>>();
                foreach (var mail in mailbox.Load())
                {
                    mail["receive"] = taken.Contains(int.Parse(mail["id"].ToString()));
                    list.Add(mail);
                }
                var reply = Status("1");
                reply["data"] = list;
                return reply;
            }
        }

        public Dictionary<string, object> MailReceive(string uid, int id)
        {
            lock (gate)
            {
                if (!mailbox.Load().Any(m => m["id"].ToString() == id.ToString()))
                    return Status("0");
                if (!mailTaken.TryGetValue(uid, out var taken))
                    mailTaken[uid] = taken = new HashSet<int>();
                return Status(taken.Add(id) ? "1" : "0");
            }
        }

        public Dictionary<string, object> RankScore(IQueryCollection q)
        {
            lock (gate)
            {
                RollBoard();
                string uid = q["uid"];
                int score = int.Parse(q["score"]);
                var scores = boards[EndlessBoard];
                if (!scores.TryGetValue(uid, out var best) || (int)best["score"] < score)
                {
                    scores[uid] = new Dictionary<string, object>
                    {
                        { "uid", uid }, { "name", (string)q["name"] }, { "score", score },
                        { "role", (string)q["role"] }, { "level", (string)q["level"] },
                        { "petid", (string)q["petid"] }, { "petlevel", (string)q["petlevel"] },
                    };
                }
                return Status("1");
            }
        }

        public Dictionary<string, object> RankView(string uid)
        {
            lock (gate)
            {
                RollBoard();
                var data = boards.Select(Board).ToList();
                foreach (var list in data)
                    for (int i = 0; i < list.Count; i++)
                        list[i]["rank"] = i + 1;
                var reply = Status("1");
                reply["data"] = data;
                DateTime next = boardOrigin + TimeSpan.FromTicks(boardPeriod.Ticks * (boardIndex + 1));
                reply["refresh"] = (int)Math.Ceiling((next - DateTime.Now).TotalSeconds);
                // each reward is handed out once
                reply["reward"] = rankRewards.TryGetValue(uid, out var rewards) ? rewards : new List<Dictionary<string, object>>();
                rankRewards.Remove(uid);
                return reply;
            }
        }

        private static List<Dictionary<string, object>> Board(Dictionary<string, Dictionary<string, object>> scores)
        {
            return scores.Values.OrderByDescending(s => (int)s["score"]).ToList();
        }

        // When the boards' period is over, they close.
        private void RollBoard()
        {
            long index = (DateTime.Now - boardOrigin).Ticks / boardPeriod.Ticks;
            if (index == boardIndex)
                return;
            boardIndex = index;
            CloseBoards();
        }

        // Each board's top players get their rank rewards, and the next period's boards start empty.
        public void CloseBoards()
        {
            lock (gate)
            {
                for (int type = 0; type < boards.Length; type++)
                {
                    var list = Board(boards[type]);
                    for (int i = 0; i < list.Count && i < RewardedRanks; i++)
                    {
                        string uid = (string)list[i]["uid"];
                        if (!rankRewards.TryGetValue(uid, out var rewards))
                            rankRewards[uid] = rewards = new List<Dictionary<string, object>>();
                        rewards.Add(new Dictionary<string, object>
                        {
                            { "type", type }, { "ranking", i + 1 }, { "silver", SilverPerRank * (RewardedRanks - i) },
                            { "gold", 0 }, { "hp", 0 }, { "item", new List<Dictionary<string, object>>() },
                        });
                    }
                    boards[type].Clear();
                }
            }
        }

        public Dictionary<string, object> BackupDown(string uid)
        {
            lock (gate)
            {
                if (!backups.TryGetValue(uid, out var backup))
                    return Status("0");
                var reply = Status("1");
                reply["data"] = backup[0];
                reply["time"] = backup[1];
                return reply;
            }
        }

        public Dictionary<string, object> BackupUpload(string uid, string data, string time)
        {
            lock (gate)
            {
                if (string.IsNullOrEmpty(uid) || string.IsNullOrEmpty(data))
                    return Status("0");
                backups[uid] = new[] { data, time };
                return Status("1");
            }
        }

        // PvP sign-in before a match: records the player and gives a new token for the match
        // server. "model" is the PVPAIMode named by GAME_PVP_MODE, by default 1 (TruePerson: the
        // rivals are the players the match server matched, their runs relayed from their own
        // games); 3 (AIInfo) races computer rivals the game asks rooms/randPlayer for.
        public Dictionary<string, object> PlayerLogin(IQueryCollection q)
        {
            lock (gate)
            {
                if (!ulong.TryParse(q["uid"], out ulong uid))
                {
                    var failed = Status("0");
                    failed["msg"] = "unknown user";
                    return failed;
                }
                if (pvpPlayers.TryGetValue(uid, out var old))
                    tokens.Remove(old.Token);
                var player = new PvpPlayer
                {
                    Uid = uid, AppId = (string)q["appid"], Name = (string)q["name"] ?? string.Empty,
                    Role = (string)q["role"], Level = (string)q["level"], Token = Guid.NewGuid().ToString("N"),
                };
                pvpPlayers[uid] = player;
                tokens[player.Token] = uid;
                lastLogin = uid;
                var reply = Status("1");
                reply["fight"] = "1";
                reply["token"] = player.Token;
                reply["model"] = Environment.GetEnvironmentVariable("GAME_PVP_MODE") ?? "1";
                return reply;
            }
        }

        // What a matched player sent at login, and the map of that player's room.
        public Dictionary<string, object> PlayerUser(ulong uid)
        {
            lock (gate)
            {
                if (!pvpPlayers.TryGetValue(uid, out var player))
                    return Status("0");
                var reply = Status("1");
                reply["uid"] = uid.ToString();
                reply["name"] = Uri.EscapeDataString(player.Name);
                reply["role"] = player.Role;
                reply["level"] = player.Level;
                reply["map"] = (roomByUid.TryGetValue(uid, out var room) ? room.Map : pvpMaps[0]).ToString();
                return reply;
            }
        }

        // A player of a room reached the finish (the token names both): the room's finishers so
        // far, in the order they reached it, so each keeps the rank it was given.
        public Dictionary<string, object> RoomsClear(double time, double length, string token)
        {
            lock (gate)
            {
                if (!roomByToken.TryGetValue(token, out var room))
                    return new Dictionary<string, object> { { "status", 0 } };
                ulong uid = room.Tokens[token];
                if (!room.Finished.Any(f => f.Uid == uid))
                    room.Finished.Add(new PvpFinish { Uid = uid, Time = time, Length = (int)length });
                var ranks = new Dictionary<string, object>();
                var order = room.Finished;
                for (int i = 0; i < order.Count; i++)
                {
                    ranks[(i + 1).ToString()] = new Dictionary<string, object>
                    {
                        { "uid", order[i].Uid.ToString() }, { "time", order[i].Time }, { "length", order[i].Length },
                    };
                }
                return new Dictionary<string, object> { { "status", 1 }, { "ranks", ranks } };
            }
        }

        // Rivals for a race against the computer: up to count players the server knows, other than
        // the one who logged in last (the asker: the game signs in right before it asks). The game
        // pads the list to three itself. Death and prop rates take the range the game gives its own
        // made-up rivals (10..30): a higher level errs less and uses props more.
        public Dictionary<string, object> RandPlayer(int count)
        {
            lock (gate)
            {
                var others = pvpPlayers.Values.Where(p => p.Uid != lastLogin).OrderBy(p => random.Next()).Take(count);
                var data = new List<Dictionary<string, object>>();
                foreach (var p in others)
                {
                    int level = int.TryParse(p.Level, out int l) ? l : 1;
                    data.Add(new Dictionary<string, object>
                    {
                        { "uid", p.Uid.ToString() }, { "nickname", Uri.EscapeDataString(p.Name) }, { "role", p.Role },
                        { "level", p.Level }, { "death", Math.Clamp(30 - level / 2, 10, 30) }, { "prop", Math.Clamp(10 + level / 2, 10, 30) },
                    });
                }
                var reply = Status("1");
                reply["data"] = data;
                reply["map"] = pvpMaps[random.Next(pvpMaps.Count)];
                // no boosted start for the computer rivals (the game's own default)
                reply["start"] = "0|0";
                return reply;
            }
        }

        // The match server's sign-in: the token must be the one player/login gave that uid last.
        public bool CheckToken(ulong uid, string token)
        {
            lock (gate)
            {
                return tokens.TryGetValue(token, out ulong u) && u == uid;
            }
        }

        // The match server matched these players: their room, on one of the PvP maps, known by
        // each player's current token.
        public PvpRoom OpenRoom(List<ulong> uids)
        {
            lock (gate)
            {
                var room = new PvpRoom { Id = (++roomSerial).ToString(), Map = pvpMaps[random.Next(pvpMaps.Count)] };
                foreach (ulong uid in uids)
                {
                    roomByUid[uid] = room;
                    if (pvpPlayers.TryGetValue(uid, out var player))
                    {
                        room.Tokens[player.Token] = uid;
                        roomByToken[player.Token] = room;
                    }
                }
                return room;
            }
        }
    }

    public class PvpPlayer
    {
        public ulong Uid;
        public string AppId, Name, Role, Level, Token;
    }

    public class PvpFinish
    {
        public ulong Uid;
        public double Time;
        public int Length;
    }

    // One match: its id, its map, its players' tokens (token -> uid) and who reached the finish.
    public class PvpRoom
    {
        public string Id;
        public int Map;
        public Dictionary<string, ulong> Tokens = new Dictionary<string, ulong>();
        public List<PvpFinish> Finished = new List<PvpFinish>();
    }
}
