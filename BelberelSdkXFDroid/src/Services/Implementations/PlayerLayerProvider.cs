/*
 * Builds native player overlay layers from Xamarin.Forms pages. GetPageLayer creates a page of the
 * given type and takes its content view. It binds that view to a controller resolved from the
 * player manager service, renders it to a detached Android view and wraps it in a
 * DroidPlayerViewLayer. Stream layers come straight from the player logic.
 */
using System;
using Android.Runtime;
using Android.Views;
using Belberel.Sdk.Abstractions.Infrastructure;
using Belberel.Sdk.Abstractions.Services;
using Belberel.Sdk.XF.Controllers;
using Belberel.Sdk.XF.Droid.Extensions;
using Belberel.Sdk.XF.Droid.Infrastructure;
using Dordenor.Sdk.XF.Pages;
using Belberel.Sdk.XF.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Xamarin.Forms.View;

namespace Belberel.Sdk.XF.Droid.Services.Implementations
{
    public class PlayerLayerProvider : IPlayerLayerProvider
    {
        public PlayerLayerProvider(IPlayerManagerServiceXf playerManagerService, IPlayerLogic playerLogic)
        {
            this.playerManagerService = playerManagerService;
            this.playerLogic = playerLogic;
        }

        private readonly IPlayerManagerServiceXf playerManagerService;
        private readonly IPlayerLogic playerLogic;

        public IPlayerViewLayer GetPageLayer<T>(Type pageType)
        {
            // Activator.CreateInstance throws if pageType lacks a public parameterless
            // constructor; a type that is not a BaseContentPage yields null.
            if (!(Activator.CreateInstance(pageType) is BaseContentPage createdPage))
            {
                return null;
            }

            // A null controller resolved for T also yields no layer.
            var controller = playerManagerService.Resolve<T>();
            if (controller == null)
            {
                return null;
            }

            var content = createdPage.Content;
            content.BindingContext = controller;
            content.BackgroundColor = Color.Transparent;
            // Gives the content a parent chain through the main page, which Forms uses for
            // resource lookup; the created page is not navigated to here.
            content.Parent = Application.Current.MainPage;

            IVisualElementRenderer contentRenderer = content.ToDroidViewRenderer();
            // Android refuses to add a view that already has a parent, so the rendered view is
            // detached first.
            contentRenderer.ViewGroup.RemoveFromParent();
            var layer = new DroidPlayerViewLayer(contentRenderer);
            
            if (controller is BelberelPlayerController belberelPlayerController)
            {
                // Only a BelberelPlayerController gets a click handler that toggles control
                // visibility; other controllers leave OnClick unset.
                layer.OnClick = belberelPlayerController.ToggleControlsVisibility;
            }

            return layer;
        }

        public IPlayerViewLayer GetStreamLayer()
        {
            return playerLogic.GetStreamLayer();
        }
    }
}
