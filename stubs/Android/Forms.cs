// Stand-in for Xamarin.Forms' Android platform: the activity that loads a Forms application and
// Forms.Init, which gives Xamarin.Forms a platform with no screen. Application.Properties are kept
// in a file in the working directory, so they survive a restart of the app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        /// <summary>
        /// Only sets Application.Current here, unlike Xamarin.Forms, whose LoadApplication also
        /// builds the native renderers that put the pages on screen.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            Application.SetCurrentApplication(application ?? throw new ArgumentNullException(nameof(application)));
        }
    }
}

namespace Xamarin.Forms
{
    public static class Forms
    {
        internal const string PropertiesFile = "PropertyStore.forms";
        static PlatformServices s_services;

        /// <summary>
        /// Unlike Xamarin.Forms, this Init reads nothing from the device: the screen is fixed at
        /// 1080 by 1920 pixels and the theme is always Light.
        /// </summary>
        public static void Init(Activity activity, Bundle bundle)
        {
            Device.PlatformServices = s_services = new PlatformServices();
            Device.Info = new ScreenInfo();
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            DependencyService.RegisterSingleton<IDeserializer>(new PropertyStore());
        }

        internal static void StopTimers()
        {
            s_services?.Stopping.Cancel();
        }

        class PlatformServices : IPlatformServices
        {
            internal readonly CancellationTokenSource Stopping = new CancellationTokenSource();

            public bool IsInvokeRequired => !MainThread.Instance.IsCurrent;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => MainThread.Instance.Post(_ => action(), null);

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                var stopping = Stopping.Token;
                Task.Run(async () =>
                {
                    do
                    {
                        await Task.Delay(interval, stopping);
                    }
                    while (MainThread.Instance.Run(callback));
                }, stopping);
            }

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
        }

        class ScreenInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>
        /// Keeps properties as JSON in the working directory, unlike Xamarin.Forms on Android,
        /// which keeps them in the app's isolated storage.
        /// </summary>
        class PropertyStore : IDeserializer
        {
            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                lock (PropertiesFile)
                {
                    IDictionary<string, object> properties = File.Exists(PropertiesFile) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(PropertiesFile)) : null;
                    return Task.FromResult(properties);
                }
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                lock (PropertiesFile)
                {
                    File.WriteAllText(PropertiesFile, JsonConvert.SerializeObject(properties));
                }
                return Task.CompletedTask;
            }
        }
    }
}
