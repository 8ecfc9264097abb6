// Backend stand-in: the endpoint table ("Service/Method" -> handler) working on the Store's data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Backend
{
    internal partial class Handlers
    {
        private readonly Store store;
        private readonly Dictionary<string, Func<JObject, JObject>> table;

        // CAP sessions opened by acquire content: the user, the tile and the last ping counter.
        private readonly Dictionary<string, JObject> capSessions = new Dictionary<string, JObject>();

        // The remote address of the request being answered.
        private string caller;

        public Handlers(Store store)
        {
            this.store = store;
            this.table = new Dictionary<string, Func<JObject, JObject>>(StringComparer.OrdinalIgnoreCase)
            {
                ["checkmyip"] = a => new JObject { ["IpAddress"] = this.caller },
                ["DordenorGoBootstrap/Bootstrap"] = this.Bootstrap,
                ["Configuration/GetSettings"] = a => new JObject { ["Settings"] = this.SettingsFor(L(a, "Settings")) },
                ["Tile/GetTiles"] = a => new JObject { ["Tiles"] = new JArray(L(a, "TilesIds").Select(this.ById).Where(t => t != null)) },
                ["Tile/GetTile"] = a => this.GetTile(a),
                ["Tile/GetTilesByOriginEntityId"] = this.TilesByOrigin,
                ["Tile/GetCategories"] = this.GetCategories,
                ["Tile/Search"] = this.Search,
                ["Tile/GetRecommendationTiles"] = a => new JObject { ["TilesIds"] = new JArray(this.store.Vods.OrderByDescending(v => (DateTimeOffset)v["PublishDate"]).Take(I(a, "Limit") ?? 10).Select(v => v["Id"])) },
                ["VodTile/FilterVodTiles"] = this.FilterVods,
                ["EpgTile/GetAvailableDays"] = a => new JObject { ["From"] = this.store.EpgFrom, ["To"] = this.store.EpgTo.AddDays(-1) },
                ["EpgTile/FilterChannelTiles"] = a => new JObject { ["Channels"] = new JArray(new JObject { ["Codename"] = "all", ["Tiles"] = new JArray(this.FilterChannels(a)) }) },
                ["EpgTile/FilterProgramTiles"] = this.FilterProgrammes,
                ["EpgTile/FilterNowOnTvTiles"] = this.NowOnTv,
                ["DordenorGoAccount/Authenticate"] = this.Authenticate,
                ["DordenorGoAccount/Logout"] = a => { this.store.Tokens.TryRemove(Token(a) ?? "", out _); return new JObject(); },
                ["DordenorGoAccount/Register"] = this.Register,
                ["DordenorGoAccount/GetProfile"] = a => this.Profile(this.User(a)),
                ["DordenorGoAccount/ChangePassword"] = a => this.SetPassword(a, true),
                ["DordenorGoAccount/SetPassword"] = a => this.SetPassword(a, false),
                ["DordenorGoAccount/RequestPasswordReset"] = a => this.store.Users.Values.Any(u => string.Equals((string)u.User["Email"], S(a, "Email"), StringComparison.OrdinalIgnoreCase))
                    ? new JObject() : Error(9002, "email_not_found", "No account has this e-mail."),
                ["BelberelPlaylist/GetPlaylistMediaContents"] = this.GetPlaylist,
                ["BelberelPlaylist/AddMediaContent"] = a => this.EditPlaylist(a, true),
                ["BelberelPlaylist/RemoveMediaContent"] = a => this.EditPlaylist(a, false),
                ["BelberelPlaylist/SetMediaContents"] = this.SetPlaylist,
                ["BelberelPlaylist/GetContinueContents"] = this.GetContinue,
                ["BelberelTransaction/GetUserRights"] = a => { var rights = this.Rights(this.User(a, false)); return new JObject { ["Rights"] = rights, ["Contents"] = this.Contents(rights) }; },
                ["BelberelTransaction/GetUserProducts"] = a => new JObject { ["Products"] = this.Rights(this.User(a, false)) },
                ["BelberelTransaction/GetProducts"] = a => new JObject { ["Products"] = new JArray(this.Products(L(a, "ProductListCodenames"))) },
                ["BelberelTransaction/CheckContentRights"] = this.CheckContentRights,
                ["BelberelTransaction/BuyExternal"] = a => new JObject { ["Success"] = false, ["PaymentStatus"] = "Unpaid", ["ProductCodename"] = S(a, "ProductCodename") },
                ["BelberelTransaction/CancelPaymentOrder"] = a => new JObject(),
                ["BelberelUser/GetUserAttributes"] = a => new JObject { ["Attributes"] = this.User(a).Attributes },
                ["BelberelUser/SetUserAttributes"] = a => { this.User(a).Attributes.Merge(a["Attributes"]); return new JObject(); },
                ["BelberelUser/GetUserMessages"] = this.GetMessages,
                ["BelberelUser/MarkAsRead"] = a => { this.User(a).ReadMessages.UnionWith(L(a, "MessagesIds").Select(int.Parse)); return new JObject(); },
                ["BelberelUser/SetUserPinCode"] = a => { this.User(a).Pin = S(a, "Pin"); return new JObject(); },
                ["BelberelUser/UpdateUserPinCode"] = a => this.CheckPin(a, "OldPin", S(a, "NewPin")),
                ["BelberelUser/ValidateUserPinCode"] = a => this.CheckPin(a, "Pin", null),
                ["IpRegion/GetRegionsForIpAddress"] = a => new JObject { ["Regions"] = new JArray(this.RegionsOf(S(a, "IpAddress") ?? "")) },
                ["Devices/GetDevices"] = a => new JObject { ["Devices"] = new JArray(this.User(a).Devices) },
                ["Devices/RegisterDevice"] = a => this.RegisterDevice(a, false),
                ["Devices/ReplaceDevice"] = a => this.RegisterDevice(a, true),
                ["Devices/RemoveDevice"] = a => { this.User(a).Devices.RemoveAll(d => (string)d["Key"] == S(a, "DeviceKey")); return new JObject(); },
                ["Devices/SetPushToken"] = a => { this.User(a, false)?.Devices.Where(d => (string)d["Key"] == S(a, "DeviceKey")).ToList().ForEach(d => d["PushToken"] = a["PushToken"]); return new JObject(); },
                ["Agreement/GetAgreements"] = a => new JObject { ["Agreements"] = new JArray(this.Agreements(null, S(a, "GroupCodename"))) },
                ["Agreement/GetUserAgreements"] = a => new JObject { ["Agreements"] = new JArray(this.Agreements(this.User(a), null)) },
                ["Agreement/SetUserAgreement"] = a => this.SetAgreements(a, new JArray(a)),
                ["Agreement/SetUserAgreements"] = a => this.SetAgreements(a, (JArray)a["UserAgreementsToSet"] ?? new JArray()),
                ["Player/AcquireContent"] = this.AcquireContent,
                ["QueryHistory/GetUserHistory"] = a => { var (items, pagination) = Page(this.User(a).Queries, a); return new JObject { ["Queries"] = new JArray(items), ["Pagination"] = pagination }; },
                ["QueryHistory/ClearUserHistory"] = a => { this.User(a).Queries.Clear(); return new JObject(); },
                ["DordenorGoBanners/GetBanners"] = this.GetBanners,
                ["api/store"] = a => { this.store.CrashReports.Add(a); return new JObject { ["id"] = a["event_id"] }; },
                ["Cap/Ping"] = this.Ping,
            };
            this.AddPvrEndpoints();
        }

        public static JObject Error(int code, string codename, string message) => new JObject
        {
            ["Result"] = new JObject { ["Success"] = false, ["Code"] = code, ["MessageCodename"] = codename, ["DisplayMessage"] = message },
        };

        public JObject Handle(string endpoint, JObject args, string caller)
        {
            JObject response;
            lock (this.store)
            {
                this.caller = caller;
                if (this.table.TryGetValue(endpoint, out var handler))
                {
                    response = handler(args);
                }
                else if (this.store.Catalog["Static"]?[endpoint] is JObject fixedResponse)
                {
                    response = (JObject)fixedResponse.DeepClone();
                }
                else
                {
                    return null;
                }
            }

            if (response["Result"] == null)
            {
                response.AddFirst(new JProperty("Result", new JObject { ["Success"] = true, ["Code"] = 0 }));
            }

            return response;
        }

        private static JToken Get(JObject a, string name) => a.GetValue(name, StringComparison.OrdinalIgnoreCase);

        private static string S(JObject a, string name) => Get(a, name) is JValue v && v.Value != null ? v.ToString(CultureInfo.InvariantCulture) : null;

        private static int? I(JObject a, string name) => int.TryParse(S(a, name), out int i) ? i : (int?)null;

        private static bool B(JObject a, string name) => bool.TryParse(S(a, name), out bool b) && b;

        private static List<string> L(JObject a, string name) => Get(a, name) is JArray arr
            ? arr.Select(t => t.ToString()).ToList()
            : (S(a, name)?.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList() ?? new List<string>());

        private static DateTimeOffset? D(JObject a, string name)
        {
            var value = Get(a, name);
            if (value?.Type == JTokenType.Date)
            {
                return value.ToObject<DateTimeOffset>();
            }

            return DateTimeOffset.TryParse(S(a, name), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var d)
                || DateTimeOffset.TryParse(S(a, name), CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out d) ? d : (DateTimeOffset?)null;
        }

        private static string Token(JObject a) => S(a, "Token") ?? S(a, "UserToken") ?? S(a, "TokenValue");

        private static JObject Light(JObject tile) => new JObject { ["Id"] = tile["Id"], ["Type"] = tile["Type"], ["Codename"] = tile["Codename"], ["OriginEntityId"] = tile["OriginEntityId"] };

        private static bool Has(JObject tile, string list, string codename) => tile[list].Any(c => (string)c["Codename"] == codename);

        private static (List<T> Items, JObject Pagination) Page<T>(IEnumerable<T> source, JObject a)
        {
            var all = source.ToList();
            int limit = I(a, "Limit") ?? I(a, "Take") ?? Math.Max(all.Count, 1);
            int page = Math.Max(I(a, "Page") ?? 1, 1);
            int skip = I(a, "Skip") ?? I(a, "Offset") ?? (page - 1) * limit;
            var pagination = new JObject { ["Page"] = skip / limit + 1, ["Limit"] = limit, ["TotalItems"] = all.Count, ["TotalPages"] = (all.Count + limit - 1) / limit };
            return (all.Skip(skip).Take(limit).ToList(), pagination);
        }

        private UserState User(JObject a, bool required = true) => this.store.UserByToken(Token(a), required);

        private JObject ById(string id) => this.store.TilesById.TryGetValue(id, out var tile) ? tile : null;

        private JObject SettingsFor(IEnumerable<string> keys)
        {
            var result = new JObject();
            foreach (var key in keys)
            {
                var prefix = key.EndsWith("*") ? key.TrimEnd('*') : null;
                foreach (var setting in this.store.Settings.Properties().Where(p => prefix != null ? p.Name.StartsWith(prefix, StringComparison.Ordinal) : p.Name == key))
                {
                    result[setting.Name] = setting.Value;
                }
            }

            return result;
        }

        // The regions of the first address prefix in the data that the address starts with; none when no prefix fits.
        private IEnumerable<JObject> RegionsOf(string address) => (this.store.Catalog["IpRegions"].Cast<JProperty>().FirstOrDefault(p => address.StartsWith(p.Name, StringComparison.Ordinal))?.Value ?? new JArray())
            .Select(c => new JObject { ["Codename"] = c });

        private JObject Bootstrap(JObject a)
        {
            var catalog = this.store.Catalog;
            return new JObject
            {
                ["ServerTime"] = DateTimeOffset.Now,
                ["Settings"] = this.store.Settings,
                ["CheckVersion"] = this.CheckVersion(S(a, "AppVersion")),
                ["Recommendations"] = catalog["Recommendations"],
                ["IsDeviceAllowed"] = true,
                ["AvailableCookiePoliceCodenames"] = catalog["CookiePolicyCodenames"],
                ["Regions"] = catalog["Regions"],
                ["Cms"] = catalog["Cms"],
            };
        }

        // ForceUpdate below the data's minimum version, WarningForInfo below its current one.
        private JObject CheckVersion(string appVersion)
        {
            var check = (JObject)this.store.Catalog["CheckVersion"].DeepClone();
            bool Below(string key) => Version.TryParse(appVersion, out var app) && Version.TryParse((string)check[key], out var version) && app < version;
            check["Action"] = Below("MinimumVersion") ? "ForceUpdate" : Below("Version") ? "WarningForInfo" : "None";
            return check;
        }

        private JObject GetTile(JObject a)
        {
            var tile = this.ById(S(a, "TileId") ?? S(a, "Id") ?? "") ?? this.store.FindTile(a);
            return tile == null ? Error(404, "tile_not_found", "No such tile.") : new JObject { ["Tile"] = tile };
        }

        private JObject TilesByOrigin(JObject a)
        {
            var ids = L(a, "OriginEntityIds").Concat(L(a, "OriginEntityId")).ToList();
            var type = S(a, "TileType") ?? S(a, "Type");
            return new JObject { ["Tiles"] = new JArray(this.store.AllTiles.Where(t => ids.Contains((string)t["OriginEntityId"]) && (type == null || (string)t["Type"] == type))) };
        }

        private IEnumerable<JObject> FilterTiles(IEnumerable<JObject> tiles, JObject a)
        {
            var types = L(a, "TileTypes");
            var orCollections = L(a, "OrCollectionCodenames");
            var orCategories = L(a, "OrCategoryCodenames");
            var andCategories = L(a, "AndCategoryCodenames");
            var product = S(a, "ProductCodename");
            var owned = B(a, "IsPurchased") ? this.Rights(this.User(a, false)).Select(r => (string)r["ProductCodename"]).ToList() : null;
            return tiles.Where(t => (!types.Any() || types.Contains((string)t["Type"]))
                && (!orCollections.Any() || orCollections.Any(c => Has(t, "Collections", c)))
                && (!orCategories.Any() || orCategories.Any(c => Has(t, "Categories", c)))
                && andCategories.All(c => Has(t, "Categories", c))
                && (product == null || t["ProductCodenames"].Any(p => (string)p == product))
                && (owned == null || t["ProductCodenames"].Any(p => owned.Contains((string)p))));
        }

        private JObject GetCategories(JObject a)
        {
            var types = L(a, "CategoryTypes");
            var categories = this.FilterTiles(this.store.AllTiles, a).SelectMany(t => t["Categories"]).Select(c => (string)c["Codename"]).Distinct()
                .Select(c => this.store.Categories[c]).Where(c => !types.Any() || types.Contains((string)c["Type"]));
            return new JObject { ["Categories"] = new JArray(categories) };
        }

        private JObject FilterVods(JObject a)
        {
            IEnumerable<JObject> vods = this.FilterTiles(this.store.Vods, a);
            var sort = Get(a, "Sort") is JArray s && s.Count > 0 ? (JObject)s[0] : null;
            var field = (string)sort?["Field"] ?? (string)sort?["SortBy"] ?? "PublishDate";
            bool desc = sort == null || (bool?)sort["Descending"] == true || (bool?)sort["SortDesc"] == true || string.Equals((string)sort["Direction"], "Desc", StringComparison.OrdinalIgnoreCase);
            vods = desc ? vods.OrderByDescending(v => v[field] as JValue) : vods.OrderBy(v => v[field] as JValue);
            var (items, pagination) = Page(vods, a);
            return new JObject { ["Tiles"] = new JArray(items), ["Pagination"] = pagination };
        }

        private JObject Search(JObject a)
        {
            var query = (S(a, "Query") ?? "").Trim();
            var collection = (string)(Get(a, "QueryFilters") as JObject)?["collections"];
            var user = this.User(a, false);
            if (user != null && query.Length > 0)
            {
                user.Queries.Remove(query);
                user.Queries.Insert(0, query);
            }

            var found = query.Length == 0 ? new List<JObject>() : this.store.AllTiles
                .Where(t => t["Title"].ToString().IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0 || (t["Description"]?.ToString() ?? "").IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0)
                .Where(t => collection == null || Has(t, "Collections", collection))
                .Where(t => (string)t["Type"] != "prg" || (DateTimeOffset)t["Stop"] > DateTimeOffset.Now).ToList();
            var groups = found.GroupBy(t => (string)t["Type"]).Select(g => new JObject
            {
                ["GroupCodename"] = g.Key, ["TilesCount"] = g.Count(), ["Tiles"] = new JArray(g.Take(I(a, "Limit") ?? 20).Select(Light)),
            });
            return new JObject { ["SearchGroups"] = new JArray(groups), ["Tags"] = new JArray(), ["IsFuzzySearch"] = false };
        }

        private IEnumerable<JObject> FilterChannels(JObject a)
        {
            var collection = S(a, "CollectionCodename");
            var codenames = L(a, "OrChannelCodenames");
            var channels = this.store.Channels.Where(c => (collection == null || Has(c, "Collections", collection)) && (!codenames.Any() || codenames.Contains((string)c["Codename"])));
            return B(a, "SortDesc") ? channels.OrderByDescending(c => (int)c["OrderNumber"]) : channels.OrderBy(c => (int)c["OrderNumber"]);
        }

        private JObject FilterProgrammes(JObject a)
        {
            var from = D(a, "From") ?? this.store.Today;
            var to = D(a, "To") ?? from.AddDays(1);
            var limit = I(a, "ProgramsLimit");
            var programmes = new JObject();
            foreach (var channel in this.FilterChannels(a))
            {
                var list = this.store.Programmes.Where(p => (string)p["ChannelCodename"] == (string)channel["Codename"] && (DateTimeOffset)p["Start"] < to && (DateTimeOffset)p["Stop"] > from);
                list = B(a, "SortDesc") ? list.OrderByDescending(p => (DateTimeOffset)p["Start"]) : list.OrderBy(p => (DateTimeOffset)p["Start"]);
                programmes[(string)channel["Codename"]] = new JArray((limit.HasValue ? list.Take(limit.Value) : list).Select(p =>
                {
                    var light = Light(p);
                    light["From"] = light["Start"] = p["Start"];
                    light["To"] = light["Stop"] = p["Stop"];
                    return light;
                }));
            }

            return new JObject { ["Programs"] = programmes };
        }

        private JObject NowOnTv(JObject a)
        {
            var now = DateTimeOffset.Now;
            int next = (int?)this.store.Settings["Belberel.Epg.Mobile.Config.NowOnTVScreenNextAuditionsCount"] ?? 3;
            var channels = this.FilterChannels(a).Select(c =>
            {
                var result = Light(c);
                result["Title"] = c["Title"];
                result["Programs"] = new JArray(this.store.Programmes.Where(p => (string)p["ChannelCodename"] == (string)c["Codename"] && (DateTimeOffset)p["Stop"] > now)
                    .OrderBy(p => (DateTimeOffset)p["Start"]).Take(next + 1).Select(Light));
                return result;
            });
            return new JObject { ["Channels"] = new JArray(channels) };
        }

        private JObject Authenticate(JObject a)
        {
            var login = S(a, "Login");
            var user = this.store.Users.Values.FirstOrDefault(u => string.Equals((string)u.User["Login"], login, StringComparison.OrdinalIgnoreCase) && (string)u.User["Password"] == S(a, "Password"));
            if (user == null)
            {
                return Error(9006, "bad_login_or_password", "Wrong login or password.");
            }

            var token = Guid.NewGuid().ToString();
            this.store.Tokens[token] = (int)user.User["UserId"];
            var expires = DateTimeOffset.Now.AddDays(B(a, "LongExpiration") ? 30 : 1);
            return new JObject { ["Token"] = token, ["TokenValue"] = token, ["TokenExpirationTime"] = expires, ["UserId"] = user.User["UserId"], ["Profile"] = this.Profile(user) };
        }

        private JObject Register(JObject a)
        {
            var login = S(a, "Email") ?? S(a, "Login");
            var password = S(a, "Password");
            if (this.PasswordRefused(password) is JObject error)
            {
                return error;
            }

            if (login == null || this.store.Users.Values.Any(u => string.Equals((string)u.User["Login"], login, StringComparison.OrdinalIgnoreCase)))
            {
                return Error(9510, "login_taken", "This e-mail is already registered.");
            }

            int userId = this.store.Users.Keys.Max() + 1;
            var user = new UserState(new JObject { ["UserId"] = userId, ["Login"] = login, ["Email"] = login, ["Password"] = password, ["Products"] = new JArray() });
            this.store.Users[userId] = user;
            foreach (var agreement in (Get(a, "Agreements") as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                var definition = this.store.Catalog["Agreements"].FirstOrDefault(g => (string)g["DefinitionCodename"] == agreement.Name || (string)g["DefinitionId"] == agreement.Name);
                if (definition != null)
                {
                    user.Agreements[(int)definition["DefinitionId"]] = (bool)agreement.Value;
                }
            }

            var token = Guid.NewGuid().ToString();
            this.store.Tokens[token] = userId;
            return new JObject { ["UserId"] = userId, ["TokenValue"] = token, ["TokenExpirationTime"] = DateTimeOffset.Now.AddDays(30), ["AuthorizationExpirationTimeInMinutes"] = this.store.Catalog["Registration"]["AuthorizationExpirationTimeInMinutes"] };
        }

        private JObject SetPassword(JObject a, bool checkOld)
        {
            var user = this.User(a).User;
            if (checkOld && (string)user["Password"] != S(a, "OldPassword"))
            {
                return Error(9006, "bad_password", "Wrong password.");
            }

            if (this.PasswordRefused(S(a, "NewPassword")) is JObject error)
            {
                return error;
            }

            user["Password"] = S(a, "NewPassword");
            return new JObject();
        }

        private JObject PasswordRefused(string password)
        {
            int minLength = (int)this.store.Catalog["Registration"]["MinPasswordLength"];
            if ((password ?? "").Length >= minLength)
            {
                return null;
            }

            var error = Error(9509, "password_too_short", "The password is too short.");
            error["PolicyConfig"] = new JObject { ["MinLength"] = minLength };
            return error;
        }

        private JObject Profile(UserState user)
        {
            var u = user.User;
            var rights = this.Rights(user);
            var owned = rights.Select(r => (string)r["ProductCodename"]).ToList();
            var unaccepted = this.Agreements(user, null).Where(g => (string)g["DefinitionRule"] == "Mandatory" && (bool?)g["Value"] != true).ToList();
            var channels = this.store.Channels.Select(c => new JObject
            {
                ["Id"] = c["OriginEntityId"], ["Codename"] = c["Codename"], ["CanPlay"] = !c["ProductCodenames"].Any() || c["ProductCodenames"].Any(p => owned.Contains((string)p)),
                ["CatchupEnabled"] = true, ["CatchupFrom"] = this.store.EpgFrom, ["CatchupBackDays"] = 7, ["NpvrEnabled"] = c["IsNPvrEnabled"], ["NpvrFrom"] = this.store.EpgFrom,
                ["TimeshiftEnabled"] = true, ["TimeshiftSeconds"] = 7200,
            });
            return new JObject
            {
                ["UserId"] = u["UserId"], ["Login"] = u["Login"], ["Email"] = u["Email"], ["Attributes"] = user.Attributes,
                ["Agreements"] = new JArray(this.Agreements(user, null)), ["AgreementCodenamesAfterLogin"] = new JArray(unaccepted.Select(g => g["DefinitionCodename"])),
                ["ShowAgreementsPopup"] = unaccepted.Any(),
                ["AvailableChannels"] = new JArray(channels), ["AvailablePpvs"] = new JArray(),
                ["Contents"] = this.Contents(rights),
                ["Playlists"] = new JObject(user.Playlists.Select(p => new JProperty(p.Key, new JArray(p.Value.Select(i => new JObject { ["Codename"] = i["Codename"] }))))),
                ["Products"] = rights, ["Regions"] = this.store.Catalog["Regions"],
                ["CatchupEnabled"] = true, ["TimeshiftEnabled"] = true, ["NpvrEnabled"] = true, ["LpvrEnabled"] = true,
                ["CatchupAgreementMissing"] = false, ["TimeshiftAgreementMissing"] = false, ["NpvrAgreementMissing"] = false, ["LpvrAgreementMissing"] = false,
            };
        }

        private JArray Rights(UserState user)
        {
            var owned = user?.User["Products"] ?? new JArray();
            return new JArray(this.Products(null).Where(p => owned.Any(o => (string)o == (string)p["ProductCodename"])).Select(p => new JObject
            {
                ["ProductCodename"] = p["ProductCodename"], ["ProductType"] = p["ProductType"], ["Title"] = p["Title"],
                ["DateFrom"] = this.store.Today.AddDays(-30), ["DateTo"] = this.store.Today.AddDays(335),
            }));
        }

        // The titles that the products of the rights hold.
        private JArray Contents(JArray rights) => new JArray(this.store.Vods.Where(v => v["ProductCodenames"].Any(p => rights.Any(r => (string)r["ProductCodename"] == (string)p)))
            .Select(v => new JObject { ["ContentCodename"] = v["Codename"], ["ContentId"] = v["OriginEntityId"] }));

        private IEnumerable<JObject> Products(List<string> lists) => this.store.Catalog["Products"].Cast<JObject>()
            .Where(p => lists == null || !lists.Any() || p["ProductLists"].Any(l => lists.Contains((string)l)));

        private JObject CheckContentRights(JObject a)
        {
            var tile = this.store.FindTile(new JObject { ["Codename"] = S(a, "ContentCodename") });
            var needed = tile?["ProductCodenames"] ?? new JArray();
            var owned = this.Rights(this.User(a, false)).Select(r => (string)r["ProductCodename"]).ToList();
            bool has = tile != null && (!needed.Any() || needed.Any(p => owned.Contains((string)p)));
            return new JObject { ["HasRights"] = has, ["IsPurchased"] = has, ["ContentCodename"] = S(a, "ContentCodename"), ["Products"] = new JArray(this.Products(null).Where(p => needed.Any(n => (string)n == (string)p["ProductCodename"]))) };
        }

        private JObject GetPlaylist(JObject a)
        {
            var user = this.User(a, false);
            var (items, pagination) = Page(user?.Playlist(S(a, "PlaylistCodename")) ?? new List<JObject>(), a);
            return new JObject { ["MediaContents"] = new JArray(items), ["MediaContentsPagination"] = pagination };
        }

        private JObject PlaylistItem(JToken identifier)
        {
            var tile = this.store.FindTile(identifier) ?? throw new ApiException(404, "content_not_found", "No such content.");
            return new JObject { ["TileId"] = tile["Id"], ["Codename"] = tile["Codename"], ["ContentType"] = tile["Type"], ["Id"] = tile["OriginEntityId"], ["Title"] = tile["Title"], ["AddedDate"] = DateTimeOffset.Now };
        }

        private JObject EditPlaylist(JObject a, bool add)
        {
            var list = this.User(a).Playlist(S(a, "PlaylistCodename"));
            var item = this.PlaylistItem(Get(a, "ContentEntityId"));
            list.RemoveAll(i => (string)i["TileId"] == (string)item["TileId"]);
            if (add)
            {
                list.Insert(0, item);
            }

            return new JObject();
        }

        private JObject SetPlaylist(JObject a)
        {
            var list = this.User(a).Playlist(S(a, "PlaylistCodename"));
            list.Clear();
            list.AddRange((Get(a, "ContentEntityIds") ?? new JArray()).Select(this.PlaylistItem));
            return new JObject();
        }

        private JObject GetContinue(JObject a)
        {
            var user = this.User(a, false);
            var ids = L(a, "ContentIds").Select(int.Parse).ToList();
            var all = user?.Continue.Values.Where(c => !ids.Any() || ids.Contains((int)c["ContentId"])) ?? Enumerable.Empty<JObject>();
            var (items, pagination) = Page(all, a);
            return new JObject { ["ContinueList"] = new JArray(items), ["Pagination"] = pagination };
        }

        private JObject GetMessages(JObject a)
        {
            var user = this.User(a);
            var messages = this.store.Catalog["Messages"].Cast<JObject>().Where(m => B(a, "IncludeRead") || !user.ReadMessages.Contains((int)m["Id"]));
            return new JObject { ["Messages"] = new JArray(messages) };
        }

        private JObject CheckPin(JObject a, string pinArg, string newPin)
        {
            var user = this.User(a);
            if (user.Pin != S(a, pinArg))
            {
                return Error(10601, "invalid_pin", "The PIN is not valid.");
            }

            user.Pin = newPin ?? user.Pin;
            return new JObject { ["IsValid"] = true };
        }

        private JObject RegisterDevice(JObject a, bool replace)
        {
            var user = this.User(a);
            var settings = this.store.Settings;
            if (replace && user.Devices.RemoveAll(d => (string)d["Key"] == S(a, "DeviceToReplaceKey")) == 0)
            {
                return Error(9122, "invalid_device_key", "No such device to replace.");
            }

            bool listed = user.Devices.RemoveAll(d => (string)d["Key"] == S(a, "DeviceKey")) > 0;
            var windowStart = DateTimeOffset.Now.AddSeconds(-(int)settings["Video.Devices.General.MaxNewDevicesInTimeWindowSeconds"]);
            if (!replace && user.Devices.Count >= (int)settings["Video.Devices.General.MaxUserDeviceCount"])
            {
                return Error(9104, "devices_limit_exceeded", "Too many devices.");
            }

            // The time window counts the user's registrations of devices not on the list, removed ones too.
            if (!replace && !listed && user.Registrations.Count(t => t > windowStart) >= (int)settings["Video.Devices.General.MaxNewDevicesInTimeWindowCount"])
            {
                return Error(9107, "devices_time_window_exceeded", "Too many new devices.");
            }

            var device = new JObject
            {
                ["Id"] = user.Devices.Select(d => (int)d["Id"]).DefaultIfEmpty(0).Max() + 1, ["Key"] = S(a, "DeviceKey"), ["Name"] = S(a, "DeviceName"),
                ["DeviceType"] = new JObject { ["OperatingSystem"] = S(a, "OperatingSystem"), ["VersionOs"] = S(a, "VersionOs") },
                ["GeneralDeviceType"] = Get(a, "GeneralDeviceType"), ["CreateDate"] = DateTimeOffset.Now, ["PushToken"] = Get(a, "PushToken"),
            };
            user.Devices.Add(device);
            if (!listed)
            {
                user.Registrations.Add(DateTimeOffset.Now);
            }

            return new JObject { ["Device"] = device };
        }

        private IEnumerable<JObject> Agreements(UserState user, string group) => this.store.Catalog["Agreements"].Cast<JObject>()
            .Where(g => group == null || (string)g["GroupCodename"] == group)
            .Select(g =>
            {
                var agreement = (JObject)g.DeepClone();
                agreement["Value"] = user != null && user.Agreements.TryGetValue((int)g["DefinitionId"], out bool value) ? value : (bool?)null;
                return agreement;
            });

        private JObject SetAgreements(JObject a, JArray toSet)
        {
            var user = this.User(a);
            foreach (JObject item in toSet)
            {
                user.Agreements[(int)item["AgreementDefinitionId"]] = (bool?)item["ValueToSet"] ?? false;
            }

            return new JObject();
        }

        private JObject GetBanners(JObject a)
        {
            var slot = this.store.Catalog["Banners"][S(a, "SlotCodename") ?? ""];
            var now = DateTimeOffset.Now;
            var banners = (slot?["Banners"] ?? new JArray()).Select(b =>
            {
                var banner = (JObject)b.DeepClone();
                var channel = (string)banner["ChannelCodename"];
                banner["TileId"] = channel == null ? banner["TileId"] : this.store.Programmes.FirstOrDefault(p => (string)p["ChannelCodename"] == channel && (DateTimeOffset)p["Start"] <= now && (DateTimeOffset)p["Stop"] > now)?["Id"];
                return banner;
            });
            return new JObject { ["Slot"] = slot == null ? null : new JObject { ["Codename"] = S(a, "SlotCodename"), ["Template"] = slot["Template"] }, ["Banners"] = new JArray(banners) };
        }

        private JObject AcquireContent(JObject a)
        {
            var tile = this.store.FindTile(Get(a, "Id") ?? Get(a, "ContentEntityId") ?? new JObject { ["Codename"] = S(a, "ContentCodename") ?? S(a, "Codename") });
            if (tile == null)
            {
                return Error(404, "content_not_found", "No such content.");
            }

            var user = this.User(a, false);
            var owned = this.Rights(user).Select(r => (string)r["ProductCodename"]).ToList();
            if (tile["ProductCodenames"].Any() && !tile["ProductCodenames"].Any(p => owned.Contains((string)p)))
            {
                return Error(9505, "content_not_purchased", "This content has not been purchased.");
            }

            // The main media file is the title's DASH manifest; a CAP session follows its playback, and the signature
            // covers both with the secret key that the app shares.
            var url = $"{this.store.BaseUrl}media/{tile["Codename"]}.mpd";
            var session = Guid.NewGuid().ToString("N");
            var cap = new JObject
            {
                ["CAPPublicUrl"] = $"{this.store.BaseUrl}v1/Cap/Ping", ["CAPIntervalSeconds"] = 60, ["CAPRetryCount"] = 3, ["CAPRetrySeconds"] = 2,
                ["CAPConnectionTimeoutSeconds"] = 10, ["SessionId"] = session,
            };
            this.capSessions[session] = new JObject { ["User"] = user?.User["UserId"], ["Tile"] = tile, ["Counter"] = 0 };
            var signed = string.Concat(url, cap["CAPPublicUrl"], cap["CAPIntervalSeconds"], cap["CAPRetryCount"], cap["CAPRetrySeconds"], cap["CAPConnectionTimeoutSeconds"], session);
            return new JObject
            {
                ["MediaFiles"] = new JArray(new JObject { ["RoleCodename"] = "main", ["Formats"] = new JArray(new JObject { ["Type"] = "Dash", ["Url"] = url, ["MediaTracks"] = new JArray() }) }),
                ["DrmInfo"] = new JArray((tile["ProductCodenames"].Any() ? new[] { "IcrossDrmV2", "Widevine" } : new string[0])
                    .Select(drm => new JObject { ["DrmSystem"] = drm, ["LicenseServerUrl"] = $"{this.store.BaseUrl}drm/license", ["DrmChallengeCustomData"] = session })),
                ["AdditionalInfo"] = user?.Attributes.DeepClone() ?? new JObject(),
                ["Cap"] = cap,
                ["Signature"] = Sign(signed),
            };
        }

        // A CAP ping: checks the session and the app's signature, keeps the progress it reports (continue watching) and
        // answers with the session's own counter, signed.
        private JObject Ping(JObject a)
        {
            var session = this.capSessions.TryGetValue(S(a, "SessionId") ?? "", out var s) ? s : null;
            var status = Enum.TryParse(S(a, "Status"), out CapEvent e) ? e.ToString() : S(a, "Status");
            var fields = string.Concat(S(a, "SessionId"), S(a, "Counter"), status, S(a, "DurationSeconds"), S(a, "ProgressSeconds"));
            if (session == null || !string.Equals(Sign(fields), S(a, "Signature"), StringComparison.OrdinalIgnoreCase))
            {
                return Error(9812, "cap_session_invalid", "The CAP session is not valid.");
            }

            var tile = (JObject)session["Tile"];
            int progress = I(a, "ProgressSeconds") ?? -1;
            if (session["User"].Type != JTokenType.Null && progress > 0 && (string)tile["Type"] != "chn")
            {
                int duration = (int?)tile["DurationSeconds"] ?? 0;
                this.store.Users[(int)session["User"]].Continue[(int)tile["OriginEntityId"]] = new JObject
                {
                    ["ContentId"] = tile["OriginEntityId"], ["DenormalizedId"] = tile["Id"], ["ProgressSeconds"] = progress,
                    ["ProgressPercent"] = duration > 0 ? Math.Round(100.0 * progress / duration, 1) : 0, ["IsWatched"] = duration > 0 && progress >= duration * 0.95,
                };
            }

            int counter = (int)session["Counter"] + 1;
            session["Counter"] = counter;
            return new JObject
            {
                ["Counter"] = counter, ["PlaybackCondition"] = 0,
                ["Signature"] = Sign(string.Concat(S(a, "SessionId"), S(a, "Counter"), counter, status, S(a, "DurationSeconds"), S(a, "ProgressSeconds"), 0, 0)),
            };
        }

        // The title's MPEG-DASH manifest: a static presentation of the title's length (for a programme with the start
        // margin before it, as a recording has), or for a channel a live one with its timeshift window; its video
        // heights, audio and subtitle languages come from the catalogue's streams.
        public string Manifest(string file)
        {
            JObject tile;
            lock (this.store)
            {
                tile = this.store.FindTile(new JObject { ["Codename"] = file.EndsWith(".mpd") ? file.Substring(0, file.Length - 4) : null });
            }

            if (tile == null)
            {
                return null;
            }

            var streams = this.store.Catalog["Streams"];
            var stream = streams[(string)tile["Codename"]] ?? streams["default"];
            var live = (string)tile["Type"] == "chn";
            var margin = (string)tile["Type"] == "prg" ? (int)this.store.Settings["Video.Pvr.General.StartTimeMinutesMargin"] * 60 : 0;
            var timing = live
                ? $"type=\"dynamic\" availabilityStartTime=\"{this.store.EpgFrom.UtcDateTime:yyyy-MM-ddTHH:mm:ssZ}\" timeShiftBufferDepth=\"PT{(int?)tile["TimeshiftSeconds"] ?? 7200}S\" minimumUpdatePeriod=\"PT10S\" suggestedPresentationDelay=\"PT10S\""
                : $"type=\"static\" mediaPresentationDuration=\"PT{((int?)tile["DurationSeconds"] ?? 0) + margin}S\"";
            var sets = new List<string> { "<AdaptationSet contentType=\"video\" mimeType=\"video/mp4\">" + string.Concat(stream["Heights"].Select(h => $"<Representation id=\"v{h}\" bandwidth=\"{(int)h * 4000}\" width=\"{(int)h * 16 / 9}\" height=\"{h}\" codecs=\"avc1.64001f\"/>")) + "</AdaptationSet>" };
            sets.AddRange(stream["Audio"].Select(l => $"<AdaptationSet contentType=\"audio\" mimeType=\"audio/mp4\" lang=\"{l}\"><Representation id=\"a-{l}\" bandwidth=\"128000\" codecs=\"mp4a.40.2\" audioSamplingRate=\"48000\"/></AdaptationSet>"));
            sets.AddRange(stream["Subtitles"].Select(l => $"<AdaptationSet contentType=\"text\" mimeType=\"application/ttml+xml\" lang=\"{l}\"><Representation id=\"t-{l}\" bandwidth=\"1000\"/></AdaptationSet>"));
            return $"<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<MPD xmlns=\"urn:mpeg:dash:schema:mpd:2011\" profiles=\"urn:mpeg:dash:profile:isoff-live:2011\" minBufferTime=\"PT2S\" {timing}><Period id=\"0\" start=\"PT0S\">{string.Concat(sets)}</Period></MPD>";
        }

        // SHA-1 of the text and the CAP secret key that the host shares with the app, as lower-case hex.
        private static string Sign(string text)
        {
            using (var sha1 = System.Security.Cryptography.SHA1.Create())
            {
                var hash = sha1.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text + Environment.GetEnvironmentVariable("JALDAVEL_CAP_SECRET_KEY")));
                return string.Concat(hash.Select(b => b.ToString("x2")));
            }
        }

        private enum CapEvent
        {
            Play,
            Pause,
            Stop,
        }
    }
}
