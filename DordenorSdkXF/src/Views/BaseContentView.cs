/*
 * A content view that resolves services from a child lifetime scope of the app container. The
 * scope is created on the first GetDependency call, and the view releases it, along with its
 * binding context, when disposed.
 */
using System;

using Autofac;

using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Views
{
    public class BaseContentView : ContentView, IDisposable
    {
        protected ILifetimeScope scope = null;
        protected bool disposed;

        /// <summary>
        /// Every instance resolved here belongs to the one shared scope, so it lives until Clean
        /// disposes that scope; a call after Clean starts a new scope.
        /// </summary>
        protected TDependency GetDependency<TDependency>()
        {
            if (scope == null)
            {
                scope = Portable.Infrastructure.AppContainer.Container.BeginLifetimeScope();
            }

            return scope.Resolve<TDependency>();
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated Dispose calls run Clean only once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    Clean();
                }

                disposed = true;
            }
        }

        protected virtual void Clean()
        {
            BindingContext = null;

            if (scope != null)
            {
                scope.Dispose();
                scope = null;
            }
        }

        #endregion
    }
}
