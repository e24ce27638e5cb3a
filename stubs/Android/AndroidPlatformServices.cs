// Stand-in for Forms' Android platform services: the UI thread, timers, the animation ticker, text
// sizes and the measuring of views that a phone's renderers would do.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public sealed class AndroidPlatformServices : IPlatformServices
    {
        private static readonly HttpClient s_http = new HttpClient();
        private readonly UiThread _ui;

        public AndroidPlatformServices(UiThread ui)
        {
            this._ui = ui;
        }

        public bool IsInvokeRequired => !this._ui.IsOnThread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => this._ui.Post(_ => action(), null);

        public Ticker CreateTicker() => new AndroidTicker(this._ui);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => this.GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// Android's text sizes, in layout units.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => s_http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("The stand-in has no app storage.");

        public void OpenUriAction(Uri uri) => Console.WriteLine("open: " + uri);

        /// <summary>
        /// Calls back on the UI thread after each interval for as long as the callback returns true.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => this._ui.Post(__ =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }, null), null, interval, interval);
        }

        public void QuitApplication() => Screen.Current.Quit();

        /// <summary>
        /// The size a phone would give each kind of view: text takes half its font size a character
        /// and wraps at the width it is given.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            switch (view)
            {
                case Label label:
                    return MeasureText(Screen.TextOf(label), label.FontSize, widthConstraint, 0);
                case Button button:
                    return MeasureText(button.Text, button.FontSize, widthConstraint, 16);
                case Entry _:
                case Picker _:
                    return new SizeRequest(new Size(Math.Min(widthConstraint, 200), 48));
                case Slider _:
                    return new SizeRequest(new Size(Math.Min(widthConstraint, 200), 40));
                case ProgressBar _:
                    return new SizeRequest(new Size(Math.Min(widthConstraint, 200), 8));
                case ActivityIndicator _:
                case Image _:
                    return new SizeRequest(new Size(40, 40));
                default:
                    return new SizeRequest(Size.Zero);
            }
        }

        private static SizeRequest MeasureText(string text, double fontSize, double widthConstraint, double padding)
        {
            var width = (text ?? string.Empty).Length * fontSize * 0.5 + 2 * padding;
            var lines = 1.0;
            if (width > widthConstraint && widthConstraint > 0)
            {
                lines = Math.Ceiling(width / widthConstraint);
                width = widthConstraint;
            }

            return new SizeRequest(new Size(width, lines * fontSize * 1.25 + 2 * padding));
        }

        /// <summary>
        /// Drives Forms' animations at 60 frames a second on the UI thread while any runs.
        /// </summary>
        private sealed class AndroidTicker : Ticker
        {
            private readonly UiThread _ui;
            private Timer _timer;

            public AndroidTicker(UiThread ui)
            {
                this._ui = ui;
            }

            protected override void EnableTimer()
            {
                this._timer = new Timer(_ => this._ui.Post(__ => this.SendSignals(), null), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                this._timer?.Dispose();
                this._timer = null;
            }
        }
    }

    /// <summary>
    /// The system's resources that every Application starts with; the stand-in has none.
    /// </summary>
    public sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
