// Stand-in for Android's launch of an app: it starts the activity marked MainLauncher on the UI
// thread, then reads the text screen's commands from standard input and prints the screen after
// each, once the UI thread is idle.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.OS;

namespace Xamarin.Forms.Platform.Android
{
    public static class Launcher
    {
        /// <summary>
        /// Creates the main launcher activity of the assembly and calls its OnCreate, as Android
        /// does when the app's icon is tapped; returns the screen it shows on.
        /// </summary>
        public static Screen Launch(Assembly head)
        {
            var activityType = head.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var screen = Screen.Current;
            screen.Ui.Invoke(() => ((Activity)Activator.CreateInstance(activityType)).PerformCreate(new Bundle()));
            screen.Ui.WaitForIdle();
            return screen;
        }

        /// <summary>
        /// Launches the app and runs the text screen until quit, the end of the input or the
        /// back button on the first page.
        /// </summary>
        public static int Run(Assembly head)
        {
            var screen = Launch(head);
            Console.Write(screen.Print());
            string line;
            while (!screen.HasQuit && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!screen.Execute(line))
                {
                    break;
                }

                screen.Ui.WaitForIdle();
                Console.Write(screen.Print());
            }

            return 0;
        }
    }
}
