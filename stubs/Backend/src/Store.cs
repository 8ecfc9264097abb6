// Backend stand-in: the data set (loaded from data/*.json, programmes made relative to today) and per-user state (a
// data user's agreements given by definition id).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Backend
{
    internal class Store
    {
        public Store(string dataDir, string baseUrl)
        {
            this.BaseUrl = baseUrl;
            JObject Load(string name) => JObject.Parse(File.ReadAllText(Path.Combine(dataDir, name)).Replace("{BaseUrl}", baseUrl));
            this.Settings = Load("settings.json");
            this.Catalog = Load("catalog.json");
            var channels = Load("channels.json");
            this.Today = new DateTimeOffset(DateTime.Today);
            this.Categories = this.Catalog["Categories"].ToDictionary(c => (string)c["Codename"], c => (JObject)c);

            foreach (JObject c in channels["Channels"])
            {
                var logo = $"{baseUrl}images/chn/{c["Codename"]}.png";
                var tile = this.Tile("chn", c, logo, "logo");
                tile["OrderNumber"] = c["Number"];
                tile["LogoUrl"] = tile["ChannelIcon"] = logo;
                tile["HasPlayableStream"] = tile["IsPublished"] = tile["IsTimeshiftEnabled"] = tile["IsCatchupEnabled"] = true;
                tile["HideInEpg"] = false;
                tile["IsNPvrEnabled"] = (bool?)c["Npvr"] ?? false;
                tile["IsLPvrEnabled"] = (bool?)c["Lpvr"] ?? false;
                this.Channels.Add(tile);
            }

            var schedule = channels["Schedule"];
            var slots = schedule["Slots"].ToList();
            var from = this.Today.AddDays((int)schedule["FromDay"]);
            this.EpgFrom = from;
            this.EpgTo = this.Today.AddDays((int)schedule["ToDay"] + 1);
            for (int ci = 0; ci < this.Channels.Count; ci++)
            {
                var channel = this.Channels[ci];
                var start = from;
                for (int n = ci; start < this.EpgTo; n++)
                {
                    var slot = slots[n % slots.Count];
                    var stop = start.AddMinutes((int)slot["Minutes"]);
                    var id = (int)channel["OriginEntityId"] * 100000 + n - ci;
                    var raw = new JObject
                    {
                        ["Id"] = id, ["Codename"] = $"{channel["Codename"]}-{start:yyyyMMddHHmm}", ["Title"] = slot["Title"],
                        ["Description"] = slot["Description"], ["Categories"] = new JArray(slot["Category"]), ["Products"] = channel["ProductCodenames"]
                    };
                    var prg = this.Tile("prg", raw, channel["LogoUrl"].ToString(), "poster");
                    prg["Start"] = prg["From"] = start;
                    prg["Stop"] = prg["To"] = stop;
                    prg["DurationSeconds"] = (int)(stop - start).TotalSeconds;
                    prg["ChannelCodename"] = channel["Codename"];
                    prg["ChannelId"] = channel["OriginEntityId"];
                    prg["TileChannel"] = new JObject { ["Id"] = channel["OriginEntityId"], ["Codename"] = channel["Codename"], ["Title"] = channel["Title"], ["LogoUrl"] = channel["LogoUrl"], ["IsPublished"] = true };
                    prg["IsTimeshiftEnabled"] = prg["IsCatchupEnabled"] = true;
                    prg["IsNPvrEnabled"] = channel["IsNPvrEnabled"];
                    prg["AgeRating"] = slot["AgeRating"];
                    prg["TimeshiftSeconds"] = 7200;
                    prg["CatchupAvailableFrom"] = stop;
                    prg["CatchupAvailableTo"] = start.AddDays(7);
                    this.Programmes.Add(prg);
                    start = stop;
                }
            }

            foreach (JObject v in Load("vods.json")["Vods"])
            {
                var vod = this.Tile("vod", v, $"{baseUrl}images/vod/{v["Codename"]}.jpg", "poster");
                vod["Year"] = v["Year"];
                vod["DurationSeconds"] = (int)v["Minutes"] * 60;
                vod["FilmwebRating"] = v["Rating"];
                vod["AgeRating"] = v["AgeRating"];
                vod["IsAdultContent"] = (bool?)v["Adult"] ?? false;
                vod["PublishDate"] = this.Today.AddDays(-(int)v["PublishedDaysAgo"]).AddHours(20);
                vod["EndPublishDate"] = this.Today.AddYears(1);
                vod["HasPlayableStream"] = true;
                this.Vods.Add(vod);
            }

            foreach (var tile in this.Channels.Concat(this.Programmes).Concat(this.Vods))
            {
                this.TilesById[(string)tile["Id"]] = tile;
            }

            foreach (JObject user in this.Catalog["Users"])
            {
                this.Users[(int)user["UserId"]] = new UserState(user);
            }
        }

        public string BaseUrl { get; }

        public JObject Settings { get; }

        public JObject Catalog { get; }

        public DateTimeOffset Today { get; }

        public DateTimeOffset EpgFrom { get; }

        public DateTimeOffset EpgTo { get; }

        public Dictionary<string, JObject> Categories { get; }

        public List<JObject> Channels { get; } = new List<JObject>();

        public List<JObject> Programmes { get; } = new List<JObject>();

        public List<JObject> Vods { get; } = new List<JObject>();

        public Dictionary<string, JObject> TilesById { get; } = new Dictionary<string, JObject>();

        public ConcurrentDictionary<int, UserState> Users { get; } = new ConcurrentDictionary<int, UserState>();

        public ConcurrentDictionary<string, int> Tokens { get; } = new ConcurrentDictionary<string, int>();

        // Crash-report events as they came to api/<project>/store/.
        public List<JObject> CrashReports { get; } = new List<JObject>();

        public IEnumerable<JObject> AllTiles => this.TilesById.Values;

        public JObject FindTile(JToken identifier)
        {
            var codename = (string)identifier?["Codename"];
            var id = (string)identifier?["Id"];
            return this.AllTiles.FirstOrDefault(t => codename != null ? (string)t["Codename"] == codename : (string)t["OriginEntityId"] == id || (string)t["Id"] == id);
        }

        public UserState UserByToken(string token, bool required = true)
        {
            if (!string.IsNullOrEmpty(token) && this.Tokens.TryGetValue(token, out int userId))
            {
                return this.Users[userId];
            }

            if (!string.IsNullOrEmpty(token))
            {
                throw new ApiException(9507, "session_expired", "The session has expired.");
            }

            return required ? throw new ApiException(9003, "not_logged_in", "Log in first.") : null;
        }

        private JObject Tile(string type, JObject raw, string imageUrl, string imageRole)
        {
            var tile = new JObject();
            var typeName = (string)this.Catalog["TypeNames"]?[type];
            if (typeName != null)
            {
                tile["$type"] = typeName;
            }

            var products = raw["Products"] ?? new JArray();
            tile["Id"] = $"{type}.{raw["Id"]}";
            tile["Type"] = type;
            tile["Codename"] = raw["Codename"];
            tile["OriginEntityId"] = raw["Id"];
            tile["Title"] = raw["Title"];
            tile["Description"] = tile["Lead"] = raw["Description"];
            tile["Images"] = new JArray(new JObject { ["Role"] = imageRole, ["Url"] = imageUrl });
            tile["Categories"] = new JArray(raw["Categories"].Select(c => this.Categories[(string)c]));
            tile["Collections"] = new JArray((raw["Collections"] ?? new JArray()).Select(c => this.Catalog["Collections"].First(x => (string)x["Codename"] == (string)c)));
            tile["ProductCodenames"] = products;
            tile["PurchaseOptions"] = products.Any() ? new JArray() : new JArray(new JObject { ["PlatformCodename"] = "android", ["FreeAccessType"] = "FREE", ["Products"] = new JArray() });
            tile["RegionRestrictions"] = new JArray((raw["Regions"] ?? new JArray()).Select(r => new JObject { ["Codename"] = r }));
            tile["IsRegionRestrictionEnabled"] = raw["Regions"] != null;
            tile["PublishDate"] = this.Today.AddDays(-30);
            tile["EndPublishDate"] = this.Today.AddYears(1);
            tile["Publication"] = new JArray(new JObject { ["PlatformCodename"] = "android", ["From"] = tile["PublishDate"], ["To"] = tile["EndPublishDate"] });
            return tile;
        }
    }

    internal class UserState
    {
        public UserState(JObject user)
        {
            this.User = user;
            this.Attributes = (JObject)user["Attributes"] ?? new JObject();
            foreach (var agreement in (JObject)user["Agreements"] ?? new JObject())
            {
                this.Agreements[int.Parse(agreement.Key)] = (bool)agreement.Value;
            }
        }

        public JObject User { get; }

        public JObject Attributes { get; }

        public string Pin { get; set; }

        public Dictionary<string, List<JObject>> Playlists { get; } = new Dictionary<string, List<JObject>>();

        public Dictionary<int, JObject> Continue { get; } = new Dictionary<int, JObject>();

        public List<JObject> Devices { get; } = new List<JObject>();

        // When the user registered a device not on the list (kept when the device is removed).
        public List<DateTimeOffset> Registrations { get; } = new List<DateTimeOffset>();

        public Dictionary<int, bool> Agreements { get; } = new Dictionary<int, bool>();

        public HashSet<int> ReadMessages { get; } = new HashSet<int>();

        public List<string> Queries { get; } = new List<string>();

        public List<JObject> Playlist(string codename) => this.Playlists.TryGetValue(codename ?? "", out var list) ? list : this.Playlists[codename ?? ""] = new List<JObject>();
    }
}
