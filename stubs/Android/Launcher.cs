// Stand-in for the device's launcher: it creates the activity marked MainLauncher, calls its
// OnCreate and starts the Forms application; stopping sends the application to sleep and ends
// its timers, and clearing the data removes what the application stored.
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
            var activity = (Activity)Activator.CreateInstance(type);
            activity.PerformCreate(null);
            Xamarin.Forms.Application.Current.SendStart();
            return activity;
        }

        public static void Stop()
        {
            Xamarin.Forms.Forms.StopTimers();
            Xamarin.Forms.Application.Current.SendSleep();
        }

        public static void ClearData()
        {
            File.Delete(Xamarin.Forms.Forms.PropertiesFile);
        }
    }
}
