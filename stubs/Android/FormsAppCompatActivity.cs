// Stand-in for Forms' Android platform: the activity base that hosts a Forms application, and
// Forms.Init, which puts the platform's services in place.
using Android.App;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// The activity that shows a Forms application on the stand-in's screen.
    /// </summary>
    public class FormsAppCompatActivity : Activity
    {
        /// <summary>
        /// Starts the application and shows its pages on the screen.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            Screen.Current.Load(application);
        }
    }
}

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>
        /// Gives Forms the platform's services: the UI thread, timers, text sizes and the system
        /// resources that every Application reads.
        /// </summary>
        public static void Init(Activity activity, Bundle bundle)
        {
            Device.PlatformServices = new Platform.Android.AndroidPlatformServices(Platform.Android.UiThread.Current);
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.SystemResourcesProvider>();
        }
    }
}
