using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Dordenor.Sdk.Abstractions.DataModels;
using Dordenor.Sdk.Portable.Data;
using Dordenor.Sdk.Portable.Services;
using Xunit;

namespace Jaldavel.Tests.Portable
{
    public class AkavacheCacheProviderTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "akavache-" + Guid.NewGuid().ToString("n"));
        private readonly IContainer container;

        public AkavacheCacheProviderTests()
        {
            this.container = PortableContainer.Build("en", b => b.RegisterInstance<ISqLiteService>(new TempSqLiteService(this.folder)));
        }

        private ICacheProvider Cache => this.container.Resolve<ICacheProvider>();

        [Fact]
        public async Task StoresAndLoadsObject()
        {
            var tile = new BaseTileDataModel { Id = "prg.1", Type = "prg" };

            await this.Cache.StoreAsync<TileCacheObject, BaseTileDataModel>(new KeyValuePair<string, BaseTileDataModel>("prg.1", tile), TimeSpan.FromMinutes(5));
            var loaded = await this.Cache.LoadAsync<TileCacheObject, BaseTileDataModel>("prg.1");

            Assert.Equal("prg.1", loaded.Id);
            Assert.Equal("prg", loaded.Type);
            Assert.True(File.Exists(Path.Combine(this.folder, "cache")));
        }

        [Fact]
        public async Task ExpiredAndMissingObjectsLoadAsNull()
        {
            var tile = new BaseTileDataModel { Id = "prg.2", Type = "prg" };
            await this.Cache.StoreAsync<TileCacheObject, BaseTileDataModel>(new KeyValuePair<string, BaseTileDataModel>("prg.2", tile), TimeSpan.FromMilliseconds(50));

            await Task.Delay(200);

            Assert.Null(await this.Cache.LoadAsync<TileCacheObject, BaseTileDataModel>("prg.2"));
            Assert.Null(await this.Cache.LoadAsync<TileCacheObject, BaseTileDataModel>("never.stored"));
        }

        [Fact]
        public async Task TilesAreStoredAndLoadedByType()
        {
            var tiles = new[] { new BaseTileDataModel { Id = "chn.1", Type = "chn" }, new BaseTileDataModel { Id = "chn.2", Type = "chn" } };
            await this.Cache.StoreAllAsync<TileCacheObject, BaseTileDataModel>(tiles.Select(t => new KeyValuePair<string, BaseTileDataModel>(t.Id, t)), "chn", TimeSpan.FromMinutes(5));

            var byKeys = await this.Cache.LoadAllAsync<TileCacheObject, BaseTileDataModel>(new[] { "chn.1", "chn.2", "chn.3" }, "chn");
            var otherType = await this.Cache.LoadAllAsync<TileCacheObject, BaseTileDataModel>(new[] { "chn.1" }, "prg");

            Assert.Equal(new[] { "chn.1", "chn.2" }, byKeys.Select(t => t.Id).OrderBy(id => id));
            Assert.Empty(otherType);
        }

        [Fact]
        public async Task StoreAllKeepsTheLastOfRepeatedKeys()
        {
            var first = new BaseTileDataModel { Id = "chn.9", Type = "chn", Codename = "first" };
            var second = new BaseTileDataModel { Id = "chn.9", Type = "chn", Codename = "second" };
            var pairs = new[] { first, second }.Select(t => new KeyValuePair<string, BaseTileDataModel>(t.Id, t)).ToList();

            await this.Cache.StoreAllAsync<TileCacheObject, BaseTileDataModel>(pairs, TimeSpan.FromMinutes(5));
            await this.Cache.StoreAllAsync<TileCacheObject, BaseTileDataModel>(pairs, "chn", TimeSpan.FromMinutes(5));

            Assert.Equal("second", (await this.Cache.LoadAsync<TileCacheObject, BaseTileDataModel>("chn.9")).Codename);
            Assert.Equal("second", (await this.Cache.LoadAllAsync<TileCacheObject, BaseTileDataModel>(new[] { "chn.9" }, "chn")).Single().Codename);
        }

        [Fact]
        public async Task RemoveAndClearDropObjects()
        {
            var tile = new BaseTileDataModel { Id = "prg.3", Type = "prg" };
            await this.Cache.StoreAsync<TileCacheObject, BaseTileDataModel>(new KeyValuePair<string, BaseTileDataModel>("prg.3", tile), TimeSpan.FromMinutes(5));
            await this.Cache.StoreAsync<TileCacheObject, BaseTileDataModel>(new KeyValuePair<string, BaseTileDataModel>("prg.4", tile), TimeSpan.FromMinutes(5));

            await this.Cache.RemoveAsync<TileCacheObject, BaseTileDataModel>("prg.3");
            Assert.Null(await this.Cache.LoadAsync<TileCacheObject, BaseTileDataModel>("prg.3"));
            Assert.NotNull(await this.Cache.LoadAsync<TileCacheObject, BaseTileDataModel>("prg.4"));

            await this.Cache.ClearAsync();
            Assert.Null(await this.Cache.LoadAsync<TileCacheObject, BaseTileDataModel>("prg.4"));
        }

        public void Dispose()
        {
            this.container.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(this.folder, true);
        }

        private class TempSqLiteService : ISqLiteService
        {
            private readonly string folder;

            public TempSqLiteService(string folder)
            {
                this.folder = folder;
            }

            public string GetDbFilePath(string filename) => Path.Combine(this.folder, filename);
        }
    }
}
