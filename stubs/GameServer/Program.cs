// Stand-in for the game's servers (they can't be had here): the HTTP game API that HttpUrl names
// (sign-in, mail, ranks, cloud backup, PvP player and room calls) and the resource server of the
// hot update, on 127.0.0.1:80. It keeps what it is sent in memory and answers from that; the mail
// it hands out and the resource files come from folders it is given.
//   dotnet run --project stubs/GameServer [mail folder] [resource folder]
using System;
using System.Collections.Generic;
using System.IO;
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
            new GameApi(new Mailbox(mailFolder)).Map(app);
            if (Directory.Exists(resourceFolder))
                app.UseStaticFiles(new StaticFileOptions
                {
                    FileProvider = new PhysicalFileProvider(Path.GetFullPath(resourceFolder)),
                    ServeUnknownFileTypes = true,
                });
            app.Start();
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
        // ranks: uid -> best score and what was sent with it
        private readonly Dictionary<string, Dictionary<string, object>> scores = new Dictionary<string, Dictionary<string, object>>();
        // cloud backup: uid -> the save game and its time
        private readonly Dictionary<string, string[]> backups = new Dictionary<string, string[]>();

        public GameApi(Mailbox mailbox) { this.mailbox = mailbox; }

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
                string uid = q["uid"];
                int score = int.Parse(q["score"]);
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
                var list = scores.Values.OrderByDescending(s => (int)s["score"]).ToList();
                for (int i = 0; i < list.Count; i++)
                    list[i]["rank"] = i + 1;
                var reply = Status("1");
                reply["data"] = list;
                return reply;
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
    }
}
