// Stand-in for Xamarin.Forms.Platform.Android (Forms class): Init puts headless platform services in place so that
// Xamarin.Forms core runs without a device, and registers the renderers and effects that the loaded assemblies export;
// nothing is drawn.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static Context Context { get; private set; }

        public static void SetFlags(params string[] flags) => Device.SetFlags(flags);

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
            {
                return;
            }

            Device.SetIdiom(TargetIdiom.Phone);
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.Info = new HeadlessDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }

        sealed class HeadlessDeviceInfo : DeviceInfo
        {
            static global::Android.Util.DisplayMetrics Metrics => global::Android.Content.Res.Resources.System.DisplayMetrics;

            public override Size PixelScreenSize => new Size(Metrics.WidthPixels, Metrics.HeightPixels);

            public override Size ScaledScreenSize => new Size(Metrics.WidthPixels / Metrics.Density, Metrics.HeightPixels / Metrics.Density);

            public override double ScalingFactor => Metrics.Density;
        }

        sealed class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        sealed class HeadlessTicker : Ticker
        {
            Timer timer;

            protected override void EnableTimer() => this.timer = new Timer(_ => this.SendSignals(), null, 16, 16);

            protected override void DisableTimer()
            {
                this.timer?.Dispose();
                this.timer = null;
            }
        }

        sealed class HeadlessPlatformServices : IPlatformServices
        {
            static readonly HttpClient Http = new HttpClient();

            public bool IsInvokeRequired => false;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => action();

            public Ticker CreateTicker() => new HeadlessTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();

            public string GetHash(string input) => this.GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                {
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: case NamedSize.Caption: return 12;
                    case NamedSize.Medium: case NamedSize.Body: case NamedSize.Subtitle: return 16;
                    case NamedSize.Large: return 22;
                    case NamedSize.Title: return 24;
                    case NamedSize.Header: return 96;
                    default: return 14;
                }
            }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Http.GetStreamAsync(uri);

            public IIsolatedStorageFile GetUserStoreForApplication() => new Store();

            public void OpenUriAction(Uri uri) => Console.WriteLine("Uri opened: " + uri);

            public void QuitApplication() => Console.WriteLine("Application quit");

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ =>
                {
                    if (!callback())
                    {
                        timer.Dispose();
                    }
                }, null, interval, interval);
            }
        }

        sealed class Store : IIsolatedStorageFile
        {
            static readonly string Root = Path.Combine(Path.GetTempPath(), "xf-store");

            static string Full(string path) => Path.Combine(Root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => this.OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }
        }
    }
}
