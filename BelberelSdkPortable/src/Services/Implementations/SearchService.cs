/*
 * Runs a text search through the search API, then replaces each returned group's tiles with fully
 * loaded tiles fetched in a single batch. When one-channel mode is on, the query is limited by a
 * collections filter; otherwise no filter is sent. Cancellation is checked before the request,
 * after the response and after handling, and the tile batch call gets the same token. If the
 * response handler never runs the mapping callback, an empty result with empty group and tag lists
 * is returned instead of null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Dordenor.Belberel.Tiles.Messages;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.DataModels;
using Dordenor.Sdk.Abstractions.Mapper;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Sdk.Portable.Extensions;
using Belberel.Sdk.Abstractions.Data;
using Belberel.Sdk.Abstractions.DataModels;
using Belberel.Sdk.Abstractions.Models;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.Portable.Data;

namespace Belberel.Sdk.Portable.Services.Implementations
{
    public class SearchService : ISearchService
    {
        private readonly BelberelSdkConfiguration configuration;
        private readonly ISearchApiService searchApiService;
        private readonly IResponseHandler responseHandler;
        private readonly ITilesApiConnector tilesApiConnector;
        private readonly IMapper mapper;

        public SearchService(
            ISearchApiService searchApiService,
            IResponseHandler responseHandler,
            ITilesApiConnector tilesApiConnector,
            ILifetimeScope scope,
            IConfigurationContainer<BelberelSdkConfiguration> configurationContainer,
            IMapper mapper)
        {
            // Only the configuration object is captured here; IsOneChannelModeEnabled is read from
            // it on every search, so later changes to that object still apply.
            configuration = configurationContainer.Configuration;
            this.searchApiService = searchApiService;
            this.responseHandler = responseHandler;
            this.tilesApiConnector = tilesApiConnector;
            this.mapper = mapper;
        }

        public async Task<SearchResultDataModel> SearchAsync(string query, CancellationToken? cancellationToken = default(CancellationToken?))
        {
            // Fails fast before any network call when the caller has already cancelled.
            if (cancellationToken != null)
                cancellationToken.Value.ThrowIfCancellationRequested();

            // Stays null unless one-channel mode is on, so a normal search sends no filters.
            Dictionary<string, string> queryFilters = null;

            if (configuration.IsOneChannelModeEnabled)
            {
                queryFilters = new Dictionary<string, string>
                {
                    { "collections", "highlighted-channels" }
                };
            }

            ApiResponseWrapper<SearchResponse> response = await searchApiService.SearchAsync(new SearchArgs
            {
                Query = query,
                QueryFilters = queryFilters
            }, cancellationToken).ConfigureAwait(false);

            // Checked again after the request, so a cancellation during the call stops before any
            // tiles are loaded.
            if (cancellationToken != null)
                cancellationToken.Value.ThrowIfCancellationRequested();

            SearchResultDataModel result = null;

            // The result is assigned only inside this callback, and only if the handler runs it;
            // the null check further down covers the case where it does not.
            await responseHandler.HandleAsync(response,
                async () => {
                    var searchGroups = response.ApiResponse.SearchGroups.ProjectTo<SearchGroupDataModel>(mapper);
                    // Captures the mapped tile lists by codename before the projection below
                    // overwrites g.Tiles, so the id lookup there still sees the search's tiles.
                    // Two groups with the same codename make ToDictionary throw.
                    var groupedTiles = searchGroups.ToDictionary(g => g.GroupCodename, g => g.Tiles);

                    // Flattens every group's tiles into one request list; a tile found in several
                    // groups is requested once per group.
                    var tiles = groupedTiles.Values.SelectMany((t) => t).Select((t) => new TileIdTypePair(t, null));

                    // One batched load covers all groups instead of a call per group.
                    var loadedTiles = await tilesApiConnector.GetTilesAsync(tiles, cancellationToken).ConfigureAwait(false);
                    var allTiles = loadedTiles;

                    result = new SearchResultDataModel
                    {
                        Tags = response.ApiResponse.Tags,
                        IsFuzzySearch = response.ApiResponse.IsFuzzySearch,
                        SearchGroups = searchGroups
                        .Select(g => {
                            // Ids of the tiles this group held in the search response.
                            var tilesForGroup = groupedTiles[g.GroupCodename].Select(t => t.Id);
                            // Keeps the loaded tiles whose id the group listed, in the order the
                            // loader returned them; ids the loader did not return are dropped. For
                            // example, group ids {3, 1} with loaded tiles [1, 2, 3] yield [1, 3].
                            // The mapped group object is changed in place.
                            g.Tiles = allTiles.Where(t => tilesForGroup.Contains(t.Id)).ToList();
                            return g;
                        }).ToList()
                    };


                }).ConfigureAwait(false);

            if (cancellationToken != null)
                cancellationToken.Value.ThrowIfCancellationRequested();

            // Gives callers a non-null model with empty lists when nothing was mapped.
            result = result ?? new SearchResultDataModel
            {
                SearchGroups = new List<SearchGroupDataModel>(),
                Tags = new List<string>()
            };

            return result;
        }
    }
}
