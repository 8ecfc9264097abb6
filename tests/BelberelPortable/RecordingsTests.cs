/*
 * Recordings, recording rights, the recording quota and promo codes, through the started app's services against the
 * backend stand-in's programmes. Each test logs a user in and out, and deletes the recordings it made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Autofac;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.DataModels;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Dordenor.Common;
using Dordenor.Sdk.Abstractions.Mapper;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Video.PromoCodes.Contracts.Messages;
using Dordenor.Video.Pvr.Messages;
using Jaldavel.Tests.Start;
using Xunit;

namespace Jaldavel.Tests.BelberelPortable
{
    [Collection("AppStart")]
    public class RecordingsTests
    {
        [Fact]
        public async Task RecordingsAreScheduledListedAndDeleted()
        {
            await AsUserAsync(async scope =>
            {
                var manager = scope.Resolve<INetworkPvrRecordingsManager>();
                var programmes = await ProgrammesAsync(scope, "jal-one", 1);
                var ids = programmes.Select(p => p.OriginEntityId).ToList();
                var episode = programmes.Skip(1).First(p => p.Stop - p.Start <= TimeSpan.FromMinutes(30));

                var single = await manager.ScheduleRecordingAsync(new ExternalEntityIdentifier { Codename = programmes[0].Codename });
                var series = await manager.ScheduleSeriesRecordingAsync(new ExternalEntityIdentifier { Codename = episode.Codename });
                var listed = await manager.GetRecordingsDataAsync(ids);

                Assert.True(single.Success && series.Success);
                Assert.Equal(RecordingStatus.Scheduled, listed[ids[0]].Status);
                Assert.Equal(single.RecordingId, listed[ids[0]].RecordingId);
                Assert.Equal(programmes.Where(p => p.Title == episode.Title && p.Start >= episode.Start).Select(p => p.OriginEntityId), listed.Values.Where(r => r.RecordingOrderId == series.RecordingOrderId).Select(r => r.ProgramId.Value));

                Assert.True(await manager.RemoveRecordingAsync(single.RecordingId.Value));
                Assert.True(await manager.RemoveRecordingSeriesAsync(series.RecordingOrderId, default));
                Assert.Empty(await manager.GetRecordingsDataAsync(ids));
            });
        }

        [Fact]
        public async Task SchedulingUsesUpTheQuotaUntilTheBackendRefuses()
        {
            await AsUserAsync(async scope =>
            {
                var manager = scope.Resolve<INetworkPvrRecordingsManager>();
                var quota = scope.Resolve<IQuotaApiService>();
                var scheduled = new List<int>();
                ScheduleRecordingResult result = null;
                foreach (var programme in await ProgrammesAsync(scope, "jal-two", 1))
                {
                    result = await manager.ScheduleRecordingAsync(new ExternalEntityIdentifier { Codename = programme.Codename });
                    if (!result.Success)
                    {
                        var full = (await quota.GetQuotaAsync(new GetQuotaArgs())).ApiResponse;
                        Assert.True(full.UsedQuota <= full.Quota && full.UsedQuota + (programme.Stop - programme.Start).TotalSeconds > full.Quota);
                        break;
                    }

                    scheduled.Add(result.RecordingId.Value);
                }

                Assert.Equal("quota_insufficient", result.MessageCodename);
                var console = Console.Out;
                var shown = new StringWriter();
                Console.SetOut(shown);
                await scope.Resolve<IRecordingErrorManager>().HandleErrorAsync(result.MessageCodename, result);
                Console.SetOut(console);
                Assert.Contains("Toast shown: " + scope.Resolve<IStringsService>().Format("sdk.insufficientSpaceMessage"), shown.ToString());
                foreach (var id in scheduled)
                {
                    await manager.RemoveRecordingAsync(id);
                }

                Assert.Equal(0, (await quota.GetQuotaAsync(new GetQuotaArgs())).ApiResponse.UsedQuota);
            });
        }

        [Fact]
        public async Task RecordingRightsFollowTheChannel()
        {
            await AsUserAsync(async scope =>
            {
                var rights = scope.Resolve<IContentRightsService>();
                var permission = scope.Resolve<IPermissionService>();
                var recordable = (await ProgrammesAsync(scope, "jal-one", 1))[0];
                var unrecordable = (await ProgrammesAsync(scope, "jal-info", 1))[0];

                Assert.True((await rights.GetRecordingRightsAsync("jal-one")).IsOnDemandNetworkRecording);
                Assert.False((await rights.GetRecordingRightsAsync("jal-info")).IsOnDemandNetworkRecording);
                Assert.True((await permission.CheckUserPermissionAsync(Asset(scope, recordable))).CanRecordNetworkPvr);
                Assert.False((await permission.CheckUserPermissionAsync(Asset(scope, unrecordable))).CanRecordNetworkPvr);
            });
        }

        [Fact]
        public async Task AFailedDeleteOffersCancelBesideTryAgain()
        {
            using (var scope = (await StartedApp.Current).Container.BeginLifetimeScope())
            {
                var strings = scope.Resolve<IStringsService>();
                var (alert, action) = await Eventually.AnswerAlertAsync(scope.Resolve<IHandlePvrErrorsService>().HandlePvrDeleteErrorAsync(false, new InputRecord()), DialogButtonType.Negative);

                Assert.Equal(strings.Format("sdk.repeatRequest"), alert.ButtonText(DialogButtonType.Positive));
                Assert.Equal(strings.Format("sdk.cancel"), alert.ButtonText(DialogButtonType.Negative));
                Assert.Equal(PvrErrorAction.ErrorAppeared, action);
            }
        }

        [Fact]
        public async Task RecordingOfAProgrammePastTheCatchupWindowIsRefused()
        {
            await AsUserAsync(async scope =>
            {
                var expired = (await ProgrammesAsync(scope, "jal-one", -7))[0];

                var result = await scope.Resolve<INetworkPvrRecordingsManager>().ScheduleRecordingAsync(new ExternalEntityIdentifier { Codename = expired.Codename });
                var (_, action) = await Eventually.AnswerAlertAsync(scope.Resolve<IHandlePvrErrorsService>().HandlePvrErrorAsync(result.MessageCodename, null), DialogButtonType.Negative);

                Assert.False(result.Success);
                Assert.Equal(PvrErrorAction.ErrorAppeared, action);
            });
        }

        [Fact]
        public async Task LocalRecordingReplacesAConflictOnceTheUserAgrees()
        {
            await AsUserAsync(async scope =>
            {
                var manager = scope.Resolve<ILocalPvrRecordingsManager>();
                var first = (await ProgrammesAsync(scope, "jal-one", 2))[0];
                var overlapping = (await ProgrammesAsync(scope, "jal-two", 2))[0];
                var ids = new[] { first.OriginEntityId, overlapping.OriginEntityId };
                await manager.ScheduleRecordingAsync(new ExternalEntityIdentifier { Codename = first.Codename }, false);

                var conflict = await manager.ScheduleRecordingAsync(new ExternalEntityIdentifier { Codename = overlapping.Codename }, false);
                var (_, action) = await Eventually.AnswerAlertAsync(scope.Resolve<IHandlePvrErrorsService>().HandlePvrErrorAsync(conflict.MessageCodename, conflict.ConflictingRecordings), DialogButtonType.Positive);
                Assert.Equal(PvrErrorAction.OverrideRecord, action);
                var replaced = await manager.ScheduleRecordingAsync(new ExternalEntityIdentifier { Codename = overlapping.Codename }, true);

                Assert.Equal(first.Title, conflict.ConflictingRecordings.Single().Recording.Program.Title);
                Assert.Equal(new[] { overlapping.OriginEntityId }, (await manager.GetRecordingsDataAsync(ids)).Values.Select(r => r.ProgramId.Value));
                Assert.True(await manager.RemoveRecordingAsync(replaced.RecordingId.Value));
            });
        }

        [Fact]
        public async Task FreePromoCodeGrantsItsProductAndAnUnknownCodeIsRefused()
        {
            var login = $"promo-{Guid.NewGuid():N}@jaldavel.example";
            using (var scope = (await StartedApp.Current).Container.BeginLifetimeScope())
            {
                Assert.True(await scope.Resolve<IUserManager>().RegisterAsync(login, "promo1234", null));
            }

            await AsUserAsync(async scope =>
            {
                var codes = scope.Resolve<IPromoCodesApiService>();

                var details = (await codes.GetPromoCodeDetailsAsync(new GetPromoCodeDetailsArgs { PromoCode = "JALSPORT30" })).ApiResponse;
                var used = (await codes.UseFreePromoCodeAsync(new UseFreeCodeArgs { PromoCode = "JALSPORT30" })).ApiResponse;
                var unknown = (await codes.GetPromoCodeDetailsAsync(new GetPromoCodeDetailsArgs { PromoCode = "NOSUCHCODE" })).ApiResponse;

                Assert.Equal("sport-pack", details.ProductCodename);
                Assert.True(used.Result.Success);
                await scope.Resolve<IUserTransactionsService>().ClearUserRightsAsync();
                Assert.True(await scope.Resolve<IContentRightsService>().GetPackageRightsAsync(new[] { "sport-pack" }));
                Assert.Equal("promo_code_invalid", unknown.Result.MessageCodename);
            }, login, "promo1234");
        }

        // The programmes of one channel on a day counted from today, as the app's EPG loads them.
        private static async Task<List<ProgramDataModel>> ProgrammesAsync(ILifetimeScope scope, string channel, int day)
        {
            var epg = scope.Resolve<IEpgTileApiConnector>();
            var programmes = await epg.GetProgramsByChannelsAsync(DateTimeOffset.Now.Date.AddDays(day), new[] { channel });
            return (await epg.GetProgramsAsync<ProgramDataModel>(programmes[channel])).OrderBy(p => p.Start).ToList();
        }

        private static AssetModel Asset(ILifetimeScope scope, ProgramDataModel programme)
        {
            var asset = new AssetModel { Id = programme.Id, Type = programme.Type };
            scope.Resolve<IMapper>().Map(programme, asset);
            return asset;
        }

        private static async Task AsUserAsync(Func<ILifetimeScope, Task> job, string login = "demo@jaldavel.example", string password = "demo1234")
        {
            using (var scope = (await StartedApp.Current).Container.BeginLifetimeScope())
            {
                var users = scope.Resolve<IUserManager>();
                Assert.True(await users.AuthenticateAsync(login, password, null, false));
                try
                {
                    await job(scope);
                }
                finally
                {
                    await users.LogoutAsync();
                }
            }
        }
    }
}
