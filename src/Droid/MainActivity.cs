/*
 * Android launcher activity that starts the Xamarin.Forms App. It sets the tab and toolbar
 * layouts, runs the base setup, initializes Forms and loads App, then reads three singleton
 * instances so their getters run at startup.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.OS;
using System.Net;
using static System.Net.WebRequestMethods;

namespace eOffice.Droid
{
    [Activity(Label = "eOffice", Icon = "@drawable/icon", Theme = "@style/MainTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Both layouts must be assigned before base.OnCreate, which reads them.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);

            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);

            LoadApplication(new App());

            GC.KeepAlive(RegistrationServiceManager.Instance);
            GC.KeepAlive(RegistrationServiceManager.Instance.RegistrationToken);
            GC.KeepAlive(GlobalVariables.Instance);
        }
    }
}
