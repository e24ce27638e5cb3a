// Stand-in for the start of an Android process: compiled into the head, it hands the head's
// assembly to the launcher, which starts its main launcher activity.
namespace Xamarin.Forms.Platform.Android
{
    internal static class AndroidMain
    {
        private static int Main() => Launcher.Run(typeof(AndroidMain).Assembly);
    }
}
