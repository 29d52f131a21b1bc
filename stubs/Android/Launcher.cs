// Stand-in for the device's launcher: on the main thread it creates the activity marked
// MainLauncher, calls its OnCreate and starts the Forms application; stopping ends its timers and
// sends the application to sleep there, and clearing the data removes what the application
// stored. A user's touches are run on the main thread too.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Android.App
{
    public static class Launcher
    {
        public static Activity Start(Assembly appAssembly)
        {
            var type = appAssembly.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            return MainThread.Instance.Run(() =>
            {
                var activity = (Activity)Activator.CreateInstance(type);
                activity.PerformCreate(null);
                Xamarin.Forms.Application.Current.SendStart();
                return activity;
            });
        }

        public static void Stop()
        {
            OnMainThread(() =>
            {
                Xamarin.Forms.Forms.StopTimers();
                Xamarin.Forms.Application.Current.SendSleep();
            });
        }

        /// <summary>
        /// Runs the action on the main thread and waits for it.
        /// </summary>
        public static void OnMainThread(Action action)
        {
            MainThread.Instance.Run(() =>
            {
                action();
                return true;
            });
        }

        public static void ClearData()
        {
            File.Delete(Xamarin.Forms.Forms.PropertiesFile);
        }
    }
}
