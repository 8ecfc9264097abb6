/*
 * Builds tile view models by choosing a model type from the layout description of each tile's
 * layout kind, creating it by reflection, optionally initialising it, and filling it through the
 * mapper. One path fetches tile data from the API for a list of id/type pairs and returns only the
 * models whose data came back. The other path maps data models already in hand under a single
 * layout kind. CreateTileModel is shared by both and returns null whenever a model cannot be
 * built, and callers drop such entries.
 */
namespace Dordenor.Sdk.Portable.Services.Implementations
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading.Tasks;
  using Autofac;
  using Dordenor.Sdk.Abstractions.DataModels;
  using Dordenor.Sdk.Abstractions.Mapper;
  using Dordenor.Sdk.Abstractions.Models;
  using Dordenor.Sdk.Abstractions.Services;
  using Dordenor.Sdk.Abstractions.Tiles;
  using Dordenor.Sdk.Portable.Logging;

  public class TileModelFactory : ITileModelFactory
  {
    private readonly ITileModelInitializer tileModelInitializer;
    private readonly ITilesManager tilesManager;
    private readonly ITilesApiConnector tilesApiConnector;
    private readonly IMapper mapper;

    public TileModelFactory(
      ILifetimeScope scope,
      ITilesManager tilesManager,
      ITilesApiConnector tilesApiConnector,
      IMapper mapper)
    {
      this.tilesManager = tilesManager;
      this.tilesApiConnector = tilesApiConnector;
      this.mapper = mapper;
      // The initializer is optional; when none is registered, models are returned without
      // initialisation.
      this.tileModelInitializer = scope.ResolveOptional<ITileModelInitializer>();
    }

    /// <summary>
    /// The API request starts before the models are built, so the network call and the reflection
    /// work overlap.
    /// </summary>
    public async Task<IList<IBaseTileModel>> CreateTileModelsAsync(IEnumerable<TileIdTypePair> tilesInfo)
    {
      var tilesTask = this.tilesApiConnector.GetTilesAsync(tilesInfo);

      var tileModels = new List<IBaseTileModel>();
      // Kept parallel to tileModels by index, so tileInfos[i] is the pair that produced
      // tileModels[i].
      var tileInfos = new List<TileIdTypePair>();
      foreach (var info in tilesInfo)
      {
        var layoutDescription = this.tilesManager.GetTileLayout(info.MobileLayoutKind);
        var model = this.CreateTileModel(layoutDescription, info);
        if (model != null)
        {
          tileModels.Add(model);
          tileInfos.Add(info);
        }
      }

      var result = new List<IBaseTileModel>();
      // ToDictionary throws if the API returns two tiles with the same Id.
      var tiles = (await tilesTask.ConfigureAwait(false)).ToDictionary(t => t.Id);
      // An empty API response yields an empty result even when models were built.
      if (tiles?.Any() == true)
      {
        int i = 0;
        foreach (var tile in tileModels)
        {
          if (tileInfos.Count >= i)
          {
            tile.MobileLayoutKind = tileInfos[i].MobileLayoutKind;
          }

          // Models with no matching returned data are dropped, and the result keeps the input
          // order.
          if (tiles.TryGetValue(tile.Id, out var tileData))
          {
            this.mapper.Map(tileData, tile, true);
            result.Add(tile);
          }

          i++;
        }
      }

      return result;
    }

    /// <summary>
    /// Every item uses the same layout kind, and no API call is made; the data model itself is the
    /// mapping source.
    /// </summary>
    public async Task<IList<IBaseTileModel>> CreateTileModelsAsync(IEnumerable<BaseTileDataModel> baseTileDataModels, string layoutKind)
    {
      var models = new List<IBaseTileModel>();
       foreach (var baseTileDataModel in baseTileDataModels)
       {
        var layoutDescription = this.tilesManager.GetTileLayout(layoutKind);

        var tileInf = new TileIdTypePair(baseTileDataModel, layoutKind);

        var tileModel = this.CreateTileModel(layoutDescription, tileInf);

        if (tileModel != null)
        {
          this.mapper.Map(baseTileDataModel, tileModel, true);
          models.Add(tileModel);
        }
      }

       return models;
    }

    /// <summary>
    /// Returns null when there is no layout description or it has no layout kind. A missing
    /// TileType is checked by Contract.Requires. Activator needs a public parameterless
    /// constructor, and a type that is not an IBaseTileModel also gives null.
    /// </summary>
    private IBaseTileModel CreateTileModel(TileLayoutDescription layoutDescription, TileIdTypePair tileInfo)
    {
      if (layoutDescription?.MobileLayoutKind == null)
      {
        return null;
      }

      Contract.Requires<ArgumentNullException>(layoutDescription?.TileType != null, $"TilemodelFactory:CreateTileModel - TileType for LayoutKind: {layoutDescription.MobileLayoutKind} is not defined");
      if (!(Activator.CreateInstance(layoutDescription.TileType) is IBaseTileModel model))
      {
        return null;
      }

      model.Id = tileInfo.Id;
      model.Type = tileInfo.Type;
      model.MobileLayoutKind = tileInfo.MobileLayoutKind;
      this.tileModelInitializer?.InitializeTileModel(model, layoutDescription);
      return model;
    }
  }
}
