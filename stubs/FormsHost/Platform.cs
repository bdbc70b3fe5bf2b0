// Stands in for a phone head's Xamarin.Forms platform services, ticker, screen and resources.
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsHost
{
    /// <summary>
    /// Unlike a phone head, the theme is always Light and native views measure as zero. Streams,
    /// isolated storage and URI opening throw NotSupportedException instead of downloading, giving
    /// a store or launching.
    /// </summary>
    sealed class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !Host.IsUiThread;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => Host.Post(action);
        public Ticker CreateTicker() => new HostTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public Color GetNamedColor(string name) => Color.Default;

        // Android's sizes in dp.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Body or NamedSize.Subtitle => 16,
            NamedSize.Caption => 12,
            NamedSize.Title => 24,
            NamedSize.Header => 96,
            _ => 14,
        };

        // No native views: everything measures as nothing.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Host.Post(() =>
            {
                if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
                else timer.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        public void QuitApplication() => throw new NotSupportedException();
    }

    // Frame clock: about 60 signals a second, each run on the UI thread.
    sealed class HostTicker : Ticker
    {
        Timer timer;
        int queued;

        protected override void EnableTimer() => timer = new Timer(_ =>
        {
            if (Interlocked.Exchange(ref queued, 1) == 0)
                Host.Post(() => { queued = 0; SendSignals(-1); });
        }, null, 0, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>
    /// Screen size, scale and portrait orientation are fixed here, whereas a device reports its own
    /// values and updates the orientation when it rotates.
    /// </summary>
    sealed class HostDeviceInfo : DeviceInfo
    {
        public HostDeviceInfo() => CurrentOrientation = DeviceOrientation.Portrait;
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    sealed class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
