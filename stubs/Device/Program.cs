// Stand-in for the device: it plays the launcher for eOffice.Droid, prints the page that opens
// (LoginForm, or MainPage for a stored session) and stops the app.
using System;
using Android.App;
using Xamarin.Forms;

Launcher.Start(typeof(eOffice.Droid.MainActivity).Assembly);
Console.WriteLine(((NavigationPage)Application.Current.MainPage).RootPage.GetType().Name);
Launcher.Stop();
