/*
 * Declares a registry of page types by name, filled from an assembly. It creates page instances
 * asynchronously by Type or generic argument, optionally passing a parameter object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Dordenor.Sdk.XF.Services
{
    public interface IPagesManager
    {
        Dictionary<string, Type> Pages { get; }

        Task<Page> GetInstanceAsync(Type type);

        Task<Page> GetInstanceAsync(Type type, object parameter);

        Task<Page> GetInstanceAsync<T>() where T : Page;

        Task<Page> GetInstanceAsync<T>(object parameter) where T : Page;

        void RegisterPages(Assembly assembly);
    }
}
