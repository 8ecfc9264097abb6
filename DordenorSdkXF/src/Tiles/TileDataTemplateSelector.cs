/*
 * Picks a DataTemplate for each tile by looking up the tile's layout through ITilesManager, then
 * building one template per layout kind from that layout's view cell type. Built templates are
 * cached in a dictionary that GetCurrentDataTemplates exposes. The tiles manager is resolved once,
 * in the constructor, so AppContainer.Container must already be built when the selector is
 * created.
 */
using System;
using System.Collections.Generic;

using Autofac;

using Dordenor.Sdk.Abstractions.Models;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Abstractions.Tiles;
using Dordenor.Sdk.Portable.Infrastructure;
using Dordenor.Sdk.Portable.Logging;
using Dordenor.Sdk.XF.Definitions;

using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Tiles
{
    /// <summary>
    /// A base xamarin data template selector class, which works with tiles.
    /// </summary>
    public class TileDataTemplateSelector : DataTemplateSelector, IDisposable, IDataTemplateSelectorManager
    {
        protected bool disposed;

        private ITilesManager tilesManager;

        private readonly IDictionary<string, DataTemplate> dataTemplates =
            new Dictionary<string, DataTemplate>();

        public TileDataTemplateSelector()
        {
            using (var scope = AppContainer.Container.BeginLifetimeScope())
            {
                tilesManager = scope.Resolve<ITilesManager>();
            }
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (!(item is BaseTileModel tileModel))
            {
                return null;
            }

            var tileLayout = tilesManager.GetTileLayout(tileModel.MobileLayoutKind);

            Contract.Requires<ArgumentOutOfRangeException>(
                tileLayout != null,
                $"Could not find {nameof(TileLayoutDescription)} with specific {nameof(tileModel.MobileLayoutKind)}: {tileModel.MobileLayoutKind}.");

            // If execution continues past the contract without a layout, no template is returned.
            if (tileLayout == null)
            {
                return null;
            }

            var mobileLayoutKind = tileLayout.MobileLayoutKind;

            // The cache key is the layout's own MobileLayoutKind. For example, two tiles whose
            // layouts share the kind "wide" get the same DataTemplate instance, which is built
            // only on the first lookup.
            if (dataTemplates.TryGetValue(mobileLayoutKind, out var tileDataTemplate) == false)
            {
                tileDataTemplate = new DataTemplate(tileLayout.ViewCellType);
                dataTemplates[mobileLayoutKind] = tileDataTemplate;
            }

            return tileDataTemplate;
        }

        #region Implementation of IDataTemplateSelectorManager

        /// <summary>
        /// Returns the live cache rather than a copy, so callers see templates added later, and any
        /// changes they make affect later selection.
        /// </summary>
        public IDictionary<string, DataTemplate> GetCurrentDataTemplates()
        {
            return dataTemplates;
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    tilesManager = null;
                }

                disposed = true;
            }
        }

        #endregion
    }
}
