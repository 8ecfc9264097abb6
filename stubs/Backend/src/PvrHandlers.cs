// Backend stand-in: the recording endpoints (network PVR with its quota, local PVR), the recording rights of the channels and the promo codes, on each user's recordings.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Backend
{
    internal partial class Handlers
    {
        private readonly Dictionary<int, PvrState> pvr = new Dictionary<int, PvrState>();
        private int lastPvrId;

        private int QuotaSeconds => (int)this.store.Catalog["Pvr"]["QuotaSeconds"];

        private void AddPvrEndpoints()
        {
            this.table["Pvr/GetChannels"] = a => new JObject
            {
                ["Channels"] = new JArray(this.store.Channels.Select(c => new JObject
                {
                    ["CodeName"] = c["Codename"], ["Catchupable"] = c["IsCatchupEnabled"], ["OnDemandRecording"] = c["IsNPvrEnabled"], ["OnDemandLocalRecording"] = c["IsLPvrEnabled"],
                })),
            };
            this.table["Pvr/GetRecordings"] = this.GetRecordings;
            this.table["Pvr/GetRecordingOrders"] = a => new JObject { ["RecordingOrders"] = new JArray(this.Pvr(a).Orders) };
            this.table["Pvr/ScheduleRecording"] = a => this.ScheduleRecordings(a, "EpgId", false);
            this.table["Pvr/ScheduleSeriesRecording"] = a => this.ScheduleRecordings(a, "EpisodeIdOfSeries", true);
            this.table["Pvr/ScheduleLocalPvrRecording"] = this.ScheduleLocalRecording;
            this.table["Pvr/DeleteRecording"] = a => this.DeleteRecording(a, false);
            this.table["Pvr/DeleteLocalRecording"] = a => this.DeleteRecording(a, true);
            this.table["Pvr/DeleteRecordingOrder"] = this.DeleteRecordingOrder;
            this.table["Quota/GetQuota"] = a => new JObject { ["Quota"] = this.QuotaSeconds, ["UsedQuota"] = this.Pvr(a).UsedSeconds };
            this.table["PromoCodes/GetPromoCodeDetails"] = a => new JObject { ["ProductCodename"] = this.PromoCode(a)["ProductCodename"] };
            this.table["PromoCodes/UseFreeCode"] = this.UseFreeCode;
        }

        private static JObject RecordingResult(Recording r)
        {
            var p = r.Programme;
            var status = r.Local ? "Unknown" : (DateTimeOffset)p["Stop"] > DateTimeOffset.Now ? "Scheduled" : "Recorded";
            return new JObject
            {
                ["RecordingId"] = r.Id, ["ProgramId"] = p["OriginEntityId"], ["RecordingOrderId"] = r.OrderId, ["Status"] = status, ["Stop"] = p["Stop"],
                ["Program"] = new JObject { ["Title"] = p["Title"], ["Start"] = p["Start"], ["Stop"] = p["Stop"] },
            };
        }

        private PvrState Pvr(JObject a)
        {
            var userId = (int)this.User(a).User["UserId"];
            return this.pvr.TryGetValue(userId, out var state) ? state : this.pvr[userId] = new PvrState();
        }

        private JObject Programme(JObject a, string name)
        {
            var codename = (string)Get(a, name)?["Codename"];
            var id = (string)Get(a, name)?["Id"];
            return this.store.Programmes.FirstOrDefault(p => codename != null ? (string)p["Codename"] == codename : (string)p["OriginEntityId"] == id)
                ?? throw new ApiException(404, "program_not_found", "No such programme.");
        }

        private JObject ChannelOf(JObject programme) => this.store.Channels.First(c => (string)c["Codename"] == (string)programme["ChannelCodename"]);

        private JObject GetRecordings(JObject a)
        {
            bool local = S(a, "RecordStatusFilter") != null;
            var recordings = this.Pvr(a).Recordings.Where(r => r.Local == local).OrderBy(r => (DateTimeOffset)r.Programme["Start"]).Select(RecordingResult);
            var (items, pagination) = Page(recordings, a);
            return new JObject { ["Recordings"] = new JArray(items), ["Pagination"] = pagination };
        }

        private JObject ScheduleRecordings(JObject a, string idName, bool series)
        {
            var state = this.Pvr(a);
            var programme = this.Programme(a, idName);
            if (!(bool)this.ChannelOf(programme)["IsNPvrEnabled"])
            {
                return Error(403, "npvr_disabled", "Recording is not available on this channel.");
            }

            if ((DateTimeOffset)programme["CatchupAvailableTo"] < DateTimeOffset.Now)
            {
                return Error(403, "program_expired", "This programme can no longer be recorded.");
            }

            var episodes = series
                ? this.store.Programmes.Where(p => (string)p["ChannelCodename"] == (string)programme["ChannelCodename"] && (string)p["Title"] == (string)programme["Title"] && (DateTimeOffset)p["Start"] >= (DateTimeOffset)programme["Start"]).ToList()
                : new List<JObject> { programme };
            var toAdd = episodes.Where(p => !state.Recordings.Any(r => !r.Local && r.Programme == p)).ToList();
            if (state.UsedSeconds + toAdd.Sum(p => (int)p["DurationSeconds"]) > this.QuotaSeconds)
            {
                return Error(403, "quota_insufficient", "There is not enough space left for recordings.");
            }

            int? orderId = null;
            if (series)
            {
                orderId = ++this.lastPvrId;
                var conditions = new JObject { ["SeriesId"] = $"{programme["ChannelCodename"]}/{programme["Title"]}" };
                state.Orders.Add(new JObject { ["RecordingOrderId"] = orderId, ["RecordingOrderConditions"] = conditions });
            }

            state.Recordings.AddRange(toAdd.Select(p => new Recording { Id = ++this.lastPvrId, Programme = p }));
            state.Recordings.Where(r => !r.Local && episodes.Contains(r.Programme)).ToList().ForEach(r => r.OrderId = orderId ?? r.OrderId);
            return new JObject { ["RecordingId"] = state.Recordings.First(r => !r.Local && r.Programme == programme).Id, ["RecordingOrderId"] = orderId };
        }

        private JObject ScheduleLocalRecording(JObject a)
        {
            var state = this.Pvr(a);
            var programme = this.Programme(a, "EpgId");
            if (!(bool)this.ChannelOf(programme)["IsLPvrEnabled"])
            {
                return Error(403, "lpvr_disabled", "Recording is not available on this channel.");
            }

            if ((DateTimeOffset)programme["Start"] <= DateTimeOffset.Now)
            {
                return Error(403, "program_expired", "A programme that has begun can no longer be recorded here.");
            }

            var conflicts = state.Recordings.Where(r => r.Local && r.Programme != programme
                && (DateTimeOffset)r.Programme["Start"] < (DateTimeOffset)programme["Stop"] && (DateTimeOffset)r.Programme["Stop"] > (DateTimeOffset)programme["Start"]).ToList();
            if (conflicts.Any() && !B(a, "ForceSchedule"))
            {
                var error = Error(409, "local_pvr_recordings_conflict", "Another recording takes this time.");
                error["ConflictingRecordings"] = new JArray(conflicts.Select(r => new JObject { ["Recording"] = RecordingResult(r), ["Channel"] = new JObject { ["Title"] = r.Programme["TileChannel"]["Title"] } }));
                return error;
            }

            state.Recordings.RemoveAll(conflicts.Contains);
            var recording = state.Recordings.FirstOrDefault(r => r.Local && r.Programme == programme);
            if (recording == null)
            {
                state.Recordings.Add(recording = new Recording { Id = ++this.lastPvrId, Programme = programme, Local = true });
            }

            return new JObject { ["LocalPvrRecordings"] = new JArray(RecordingResult(recording)) };
        }

        private JObject DeleteRecording(JObject a, bool local)
        {
            return this.Pvr(a).Recordings.RemoveAll(r => r.Local == local && r.Id == I(a, "RecordingId")) == 0
                ? Error(404, "recording_not_found", "No such recording.")
                : new JObject();
        }

        private JObject DeleteRecordingOrder(JObject a)
        {
            var state = this.Pvr(a);
            var orderId = I(a, "RecordingOrderId");
            if (state.Orders.RemoveAll(o => (int)o["RecordingOrderId"] == orderId) == 0)
            {
                return Error(404, "recording_order_not_found", "No such series recording.");
            }

            state.Recordings.RemoveAll(r => r.OrderId == orderId && (DateTimeOffset)r.Programme["Stop"] > DateTimeOffset.Now);
            state.Recordings.Where(r => r.OrderId == orderId).ToList().ForEach(r => r.OrderId = null);
            return new JObject();
        }

        private JObject PromoCode(JObject a)
        {
            var text = (S(a, "PromoCode") ?? S(a, "Code") ?? "").Trim();
            var code = this.store.Catalog["PromoCodes"].Cast<JObject>().FirstOrDefault(c => string.Equals((string)c["Code"], text, StringComparison.OrdinalIgnoreCase))
                ?? throw new ApiException(404, "promo_code_invalid", "The code is not valid.");
            if (this.store.Today.AddDays((int)code["ValidToDays"] + 1) <= DateTimeOffset.Now)
            {
                throw new ApiException(410, "promo_code_expired", "The code has expired.");
            }

            return (bool)code["Used"] ? throw new ApiException(409, "promo_code_used", "The code has already been used.") : code;
        }

        private JObject UseFreeCode(JObject a)
        {
            var products = (JArray)this.User(a).User["Products"];
            var code = this.PromoCode(a);
            code["Used"] = true;
            if (!products.Any(p => (string)p == (string)code["ProductCodename"]))
            {
                products.Add((string)code["ProductCodename"]);
            }

            return new JObject();
        }
    }

    internal class PvrState
    {
        public List<Recording> Recordings { get; } = new List<Recording>();

        public List<JObject> Orders { get; } = new List<JObject>();

        public int UsedSeconds => this.Recordings.Where(r => !r.Local).Sum(r => (int)r.Programme["DurationSeconds"]);
    }

    internal class Recording
    {
        public int Id { get; set; }

        public JObject Programme { get; set; }

        public int? OrderId { get; set; }

        public bool Local { get; set; }
    }
}
