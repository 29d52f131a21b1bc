/*
 * End-to-end tests drive the installed app through its sign-in, sign-out, AC, light, desk and
 * password screens against the server from StartOffice. They check on-screen text, the values kept
 * in ThresholdValue and Application.Current.Properties, and, through Holds, what the server
 * stores. Some tests restart the server mid-test to drop its sessions or to seed a stale
 * temperature reading. Others point EOFFICE_SERVER at NoServer so that later calls fail. Tile
 * reads a Movement desk tile by its caption.
 */
using System;
using System.Linq;
using System.Threading;
using Android.App;
using eOffice.Model;
using Xamarin.Forms;
using Xunit;

namespace eOffice.Tests
{
    /// <summary>
    /// The jobs that call the office services, through their stand-in.
    /// </summary>
    public class ServiceTests : OfficeDriver
    {
        [Fact]
        public void SignInOpensMainPageAndRefusalsShowTheirText()
        {
            StartOffice();
            Install();
            Start();
            var login = CurrentPage;

            // Empty fields are refused before any wait, so the text is asserted at once.
            Tap(login, "Login");
            Assert.Equal("Please provide valid input!", Message(login, "LoginLabel"));
            // Neither user id matches the seeded one in case, and only the wrong password is
            // refused; after success the app keeps the id in the seeded form.
            SignIn("alice", "secret");
            WaitUntil(() => Message(login, "LoginLabel") == "Wrong Password!!!");
            SignIn("ALICE", "s3cret");

            WaitFor<MainPage>();
            Assert.NotEqual(0, ThresholdValue.SessionId);
            Assert.Equal("Alice", ThresholdValue.UserId);
            // The session id must also be saved in the application properties, not only held in
            // memory.
            Assert.Equal(ThresholdValue.SessionId, Convert.ToInt64(Application.Current.Properties["SessionId"]));

            // Back at the form with a session, Login only goes on to the main menu.
            var session = ThresholdValue.SessionId;
            Back();
            Tap(login, "Login");
            WaitFor<MainPage>();
            // The pause gives an unwanted second push time to happen before the stack is counted.
            Thread.Sleep(500);
            // Two entries are the login form and one main page, so Login with a live session
            // navigated without signing in again.
            Assert.Equal(2, CurrentPage.Navigation.NavigationStack.Count);
            Assert.Equal(session, ThresholdValue.SessionId);
        }

        [Fact]
        public void SignOutReturnsToLoginFormAndARefusedOneChangesNothing()
        {
            StartOffice();
            Install();
            Start();
            SignIn("alice", "s3cret");
            Tap(WaitFor<MainPage>(), "Logout");
            WaitFor<LoginForm>();
            // Signing out clears the session both in memory and in the saved properties.
            Assert.Equal(0, ThresholdValue.SessionId);
            Assert.Equal(0L, Convert.ToInt64(Application.Current.Properties["SessionId"]));

            SignIn("alice", "s3cret");
            var menu = WaitFor<MainPage>();
            var session = ThresholdValue.SessionId;
            // A new start of the services forgets the session.
            StartOffice();
            Tap(menu, "Logout");
            Thread.Sleep(500);
            Assert.Same(menu, CurrentPage);
            Assert.Equal(session, ThresholdValue.SessionId);
            Assert.Equal(session, Convert.ToInt64(Application.Current.Properties["SessionId"]));
        }

        [Fact]
        public void AcButtonSwitchesTheAcUntilTheReadingIsStale()
        {
            StartOffice();
            StartSignedIn();
            Tap(CurrentPage, "Temperature");
            var page = WaitFor<Temperature>();
            // The page's timed refresh is counted from this moment, 20 seconds on.
            var opened = DateTime.Now;
            var button = page.FindByName<Button>("btnSixthGym");
            Assert.Equal("Turn on AC", button.Text);

            // The seeded AC is off; the button captions differ in case between states, and the
            // taps match them exactly.
            Tap(page, "Turn on AC");
            WaitUntil(() => button.Text == "Turn Off AC");
            Assert.Equal("on", Holds("temperature/templightac", "acStatus"));
            Assert.True(ThresholdValue.AcStatus);
            Assert.True(ThresholdValue.LightState);
            // The seeded reading "23" is shown with a degree suffix.
            Assert.Equal("23°C", ThresholdValue.CurrTemperature);
            Tap(page, "Turn Off AC");
            WaitUntil(() => button.Text == "Turn On AC");
            Assert.Equal("off", Holds("temperature/templightac", "acStatus"));

            // The refresh 20 seconds after the page opened fails: the reading shown stays.
            var date = page.FindByName<Label>("lblDate").Text;
            // Calls made after this point fail because the app reads the server address from this
            // variable.
            Environment.SetEnvironmentVariable("EOFFICE_SERVER", NoServer);
            // Sleeping to 21 seconds after opening lets the 20-second refresh run and fail first.
            Thread.Sleep(opened.AddSeconds(21) - DateTime.Now);
            Assert.Equal(date, page.FindByName<Label>("lblDate").Text);
            Assert.Equal("Turn On AC", button.Text);
            Assert.True(button.IsEnabled);

            // StartOffice sets the variable back to the live server, now with a reading two hours
            // old.
            StartOffice(DateTime.Now.AddHours(-2));
            Tap(page, "Turn On AC");
            // With a stale reading, the tap disables the button and leaves the AC off on the
            // server.
            WaitUntil(() => button.Text == "Device is off");
            Assert.False(button.IsEnabled);
            Assert.Equal("off", Holds("temperature/templightac", "acStatus"));
        }

        [Fact]
        public void LampSwitchesTheLightUntilTheReadingIsStale()
        {
            StartOffice();
            StartSignedIn();
            Tap(CurrentPage, "Light");
            var page = WaitFor<Light>();
            var button = page.FindByName<Button>("btnLight");
            var lamp = page.FindByName<Image>("LightToggler");

            // The light is seeded on, so the first tap turns it off.
            TapImage(page, "LightToggler");
            WaitUntil(() => button.Text == "Turn On Light");
            Assert.Equal("lightoff.png", ((FileImageSource)lamp.Source).File);
            Assert.Equal("off", Holds("Light", "appStatus"));
            Assert.False(ThresholdValue.LightState);
            Assert.False(ThresholdValue.AcStatus);
            TapImage(page, "LightToggler");
            WaitUntil(() => button.Text == "Turn Off Light");
            Assert.Equal("lighton.png", ((FileImageSource)lamp.Source).File);
            Assert.Equal("on", Holds("Light", "appStatus"));

            StartOffice(DateTime.Now.AddHours(-2));
            TapImage(page, "LightToggler");
            WaitUntil(() => button.Text == "Device is off");
            // With a stale reading, the server keeps the light on despite the tap.
            Assert.Equal("on", Holds("Light", "appStatus"));
        }

        [Fact]
        public void LightControllerShowsAndSwitchesTheLight()
        {
            StartOffice();
            StartSignedIn();
            // No page of the app opens it.
            var offMainThread = false;
            Launcher.OnMainThread(() =>
            {
                var controller = new LightController();
                // The |= keeps the flag set once any change to the switch arrives off the main
                // thread.
                controller.FindByName<Switch>("Switcher").PropertyChanged += (s, e) => offMainThread |= Device.IsInvokeRequired;
                CurrentPage.Navigation.PushAsync(controller);
            });
            var page = WaitFor<LightController>();
            var switcher = page.FindByName<Switch>("Switcher");

            // The switch must show the seeded on state and be visible once loading finishes.
            WaitUntil(() => switcher.IsToggled && switcher.IsVisible);
            Assert.False(offMainThread);
            Assert.Equal("on", Holds("Light", "appStatus"));
            Launcher.OnMainThread(() => switcher.IsToggled = false);
            WaitUntil(() => Holds("Light", "appStatus") == "off");

            // Switched on elsewhere (the services start anew with it on), then on here: it stays on.
            StartOffice();
            Launcher.OnMainThread(() => switcher.IsToggled = true);
            Thread.Sleep(500);
            Assert.Equal("on", Holds("Light", "appStatus"));
        }

        [Fact]
        public void MovementShowsEachDeskOfTheChosenFloor()
        {
            StartOffice();
            StartSignedIn();
            Tap(CurrentPage, "Movement");
            var page = WaitFor<Movement>();

            // The five 4th-floor tiles match the seeded positions 1 to 5; the wait ends when none
            // still reads Loading.
            WaitUntil(() => new[] { "Left-1", "Left-2", "Middle", "Right-1", "Right-2" }.All(desk => Tile(page, "4th Floor " + desk) != "Loading"));
            Assert.Equal("Booking", Tile(page, "4th Floor Left-1"));
            Assert.Equal("Remote", Tile(page, "4th Floor Left-2"));
            Assert.Equal("Available", Tile(page, "4th Floor Middle"));
            Assert.Equal("Remote", Tile(page, "4th Floor Right-1"));
            // For this desk the tile is expected to show the record's link and user as a JSON
            // string serialised twice, with its quotes escaped.
            Assert.Equal("\"{\\\"link\\\":\\\"desk\\\",\\\"twitter_user\\\":\\\"dan\\\"}\"", Tile(page, "4th Floor Right-2"));
            // Only one CommonFooter may appear in the page.
            Assert.Single(All<CommonFooter>(page));

            // The 6th floor chosen while the 4th loads again: each reply goes to its own floor.
            Launcher.OnMainThread(() =>
            {
                // Both taps run in one main-thread callback, so the 6th floor is chosen before the
                // reply for the 4th arrives.
                Tap(page, "4th");
                Tap(page, "6th");
            });
            WaitUntil(() => Tile(page, "6th Floor Left-1") == "Available" && Tile(page, "6th Floor Right-2") == "Booking");
            WaitUntil(() => Tile(page, "4th Floor Left-1") == "Booking" && Tile(page, "4th Floor Right-2").Contains("dan"));
            // The 6th floor is seeded with only positions 6 and 10, so the middle tile never gets
            // a reply.
            Assert.Equal("Loading", Tile(page, "6th Floor Middle"));

            // With the desk service out of reach, the tiles keep waiting and the app runs on.
            Environment.SetEnvironmentVariable("EOFFICE_SERVER", NoServer);
            // No desks are seeded for the 9th floor, and the server is out of reach anyway.
            Tap(page, "9th");
            Thread.Sleep(500);
            Assert.Equal("Loading", Tile(page, "9th Floor Left-1"));
        }

        [Fact]
        public void PasswordChangeSignsOutAndTheNewPasswordWorks()
        {
            StartOffice();
            Install();
            Start();
            SignIn("alice", "s3cret");
            Tap(WaitFor<MainPage>(), "Configuration");
            Tap(WaitFor<Config>(), "Password\nChange");
            var page = WaitFor<ChangePassword>();

            Type(page, "OldPass", "s3cret");
            Type(page, "NewPass", "n3w");
            Type(page, "ConfrimPass", "new");
            Tap(page, "Update");
            // A confirmation that differs from the new password is refused without a wait.
            Assert.Equal("Please confirm password correctly", Message(page, "ChangePassLabel"));
            Type(page, "OldPass", "secret");
            Type(page, "ConfrimPass", "n3w");
            Tap(page, "Update");
            // A wrong old password is refused only after the server replies, hence the wait.
            WaitUntil(() => Message(page, "ChangePassLabel") == "The current password is wrong.");
            // NewPass and ConfrimPass keep "n3w"; only the old password is corrected.
            Type(page, "OldPass", "s3cret");
            Tap(page, "Update");

            var login = WaitFor<LoginForm>();
            // A successful change ends the session and returns to the login form.
            Assert.Equal(0, ThresholdValue.SessionId);
            SignIn("alice", "s3cret");
            WaitUntil(() => Message(login, "LoginLabel") == "Wrong Password!!!");
            SignIn("alice", "n3w");
            WaitFor<MainPage>();
        }

        static string Tile(Page page, string caption)
        {
            // Tile takes each StackLayout's Label children and finds the one layout with exactly
            // two labels whose first text is the caption, then returns the second label's text;
            // labels "4th Floor Middle" and "Available" give "Available". Single throws when no
            // layout or more than one layout matches.
            return All<StackLayout>(page).Select(tile => tile.Children.OfType<Label>().ToList()).Single(labels => labels.Count == 2 && labels[0].Text == caption)[1].Text;
        }
    }
}
