using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using eOffice.Model;
using Xamarin.Forms;
using Xunit;

// The app keeps static state (ThresholdValue, Application.Current).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace eOffice.Tests
{
    /// <summary>
    /// Plays the user: starts the app through MainActivity on the Android stand-in, finds views,
    /// types and taps.
    /// </summary>
    public abstract class AppDriver : IDisposable
    {
        // Nothing listens there: a call the test does not expect fails at once.
        protected const string NoServer = "http://127.0.0.1:9";
        protected string Server = NoServer;

        protected static Page CurrentPage => ((NavigationPage)Application.Current.MainPage).CurrentPage;

        /// <summary>
        /// A new install: nothing stored, and the state of a process that has just begun.
        /// </summary>
        protected static void Install()
        {
            Launcher.ClearData();
            ForgetMemory();
        }

        protected void Start()
        {
            Environment.SetEnvironmentVariable("EOFFICE_SERVER", Server);
            Launcher.Start(typeof(Droid.MainActivity).Assembly);
        }

        protected void Restart()
        {
            Launcher.Stop();
            ForgetMemory();
            Start();
        }

        public virtual void Dispose()
        {
            Launcher.Stop();
        }

        /// <summary>
        /// A stored session, unknown to the services, with a recent reading opens the main menu;
        /// the Temperature page it goes on to is left.
        /// </summary>
        protected void StartSignedIn()
        {
            Install();
            Start();
            ThresholdValue.SessionId = 42;
            ThresholdValue.TempDate = DateTime.Now;
            App.SetThreshold();
            Restart();
            WaitFor<Temperature>();
            Back();
            WaitFor<MainPage>();
        }

        static void ForgetMemory()
        {
            foreach (var property in typeof(ThresholdValue).GetProperties())
            {
                property.SetValue(null, property.PropertyType.IsValueType ? Activator.CreateInstance(property.PropertyType) : null);
            }
        }

        protected static T WaitFor<T>() where T : Page
        {
            WaitUntil(() => CurrentPage is T);
            return (T)CurrentPage;
        }

        protected static void WaitUntil(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        protected static IEnumerable<T> All<T>(Element root) where T : Element
        {
            var elements = new[] { root }.Concat(((IElementController)root).LogicalChildren.SelectMany(All<Element>));
            return elements.OfType<T>();
        }

        // A user's touches, like the app's own work, run on the main thread.
        protected static void Tap(Element root, string buttonText)
        {
            Launcher.OnMainThread(() => All<Button>(root).First(b => b.Text == buttonText).SendClicked());
        }

        protected static void TapImage(Page root, string name)
        {
            var image = root.FindByName<Image>(name);
            Launcher.OnMainThread(() => image.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(image));
        }

        protected static void Type(Page page, string entryName, string text)
        {
            Launcher.OnMainThread(() => page.FindByName<Entry>(entryName).Text = text);
        }

        protected static void Back()
        {
            var page = CurrentPage;
            Launcher.OnMainThread(() => ((NavigationPage)Application.Current.MainPage).PopAsync());
            WaitUntil(() => CurrentPage != page);
        }
    }
}
