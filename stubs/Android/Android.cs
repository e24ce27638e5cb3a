// Stand-in for the parts of Android that the head's code names: an activity with its attribute,
// the saved-state bundle and the resource id manager. Android itself can't run here.
using System;
using Xamarin.Forms.Platform.Android;

namespace Android.App
{
    /// <summary>
    /// One screen of the app, created and started by the system (here, by Launcher).
    /// </summary>
    public class Activity
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// What the system calls to start the activity.
        /// </summary>
        internal void PerformCreate(Android.OS.Bundle savedInstanceState)
        {
            this.OnCreate(savedInstanceState);
        }
    }

    /// <summary>
    /// Declares an activity; the one with MainLauncher set is started when the app is launched.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool MainLauncher { get; set; }
    }
}

namespace Android.OS
{
    /// <summary>
    /// The state an activity saved; a freshly launched activity gets an empty one.
    /// </summary>
    public sealed class Bundle
    {
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// On a phone this renumbers the resource ids of libraries to the app's; here every id
        /// is already the app's own, so there is nothing to renumber.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
