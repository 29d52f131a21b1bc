/*
 * Drives the app through AppDriver with no office server to reach, so each test checks only what
 * the app does on its own. The tests cover which page opens at start, what App.SetThreshold keeps
 * across a restart, menu navigation, threshold checks, and the shared header and footer.
 */
using System;
using Android.App;
using eOffice.Droid;
using eOffice.Model;
using Xamarin.Forms;
using Xunit;

namespace eOffice.Tests
{
    /// <summary>
    /// The jobs that need no office server.
    /// </summary>
    public class AppTests : AppDriver
    {
        [Fact]
        public void StartOpensLoginFormThenAStoredSessionGoesOnToTemperature()
        {
            Install();
            Start();
            Assert.IsType<LoginForm>(CurrentPage);
            Assert.False(string.IsNullOrEmpty(RegistrationServiceManager.Instance.RegistrationToken));
            Assert.Equal(RegistrationServiceManager.Instance.RegistrationToken, RegistrationServiceManager.Instance.RegistrationToken);

            // SetThreshold stores the nonzero session. After Restart, MainPage is the root, and
            // the app then goes on to Temperature by itself.
            ThresholdValue.SessionId = 42;
            App.SetThreshold();
            Restart();

            Assert.IsType<MainPage>(((NavigationPage)Application.Current.MainPage).RootPage);
            WaitFor<Temperature>();
            // StateLoader has returned to zero by the time Temperature is shown.
            Assert.Equal(0, ThresholdValue.StateLoader);
        }

        [Fact]
        public void StoredValuesComeBackAfterARestart()
        {
            Install();
            Start();
            var reading = new DateTime(2026, 12, 1, 9, 30, 0);
            ThresholdValue.LowestThreshold = 18;
            ThresholdValue.HighestThreshold = 27;
            ThresholdValue.CurrTemperature = "24°C";
            ThresholdValue.UserId = "alice";
            ThresholdValue.LightState = true;
            ThresholdValue.IsLightDeviceOn = true;
            ThresholdValue.TempDate = reading;
            ThresholdValue.AcStatus = true;
            // SetThreshold must run before Restart. Restart clears every ThresholdValue property,
            // so only what SetThreshold stored comes back.
            App.SetThreshold();

            Restart();

            Assert.Equal(18, ThresholdValue.LowestThreshold);
            Assert.Equal(27, ThresholdValue.HighestThreshold);
            Assert.Equal("24°C", ThresholdValue.CurrTemperature);
            // SessionId was never set, so its default of zero is what comes back.
            Assert.Equal(0, ThresholdValue.SessionId);
            Assert.Equal("alice", ThresholdValue.UserId);
            Assert.True(ThresholdValue.LightState);
            Assert.True(ThresholdValue.IsLightDeviceOn);
            // The exact DateTime, down to the second, survives the trip through the stored
            // properties.
            Assert.Equal(reading, ThresholdValue.TempDate);
            Assert.True(ThresholdValue.AcStatus);
        }

        [Fact]
        public void MainMenuAndConfigOpenTheirPages()
        {
            StartSignedIn();
            var menu = CurrentPage;

            // Each menu entry is opened two ways, through its image's tap gesture and through its
            // button. Back returns each time to the same menu page object.
            TapImage(menu, "tempImage");
            WaitFor<Temperature>();
            Back();
            Tap(menu, "Temperature");
            WaitFor<Temperature>();
            Back();
            TapImage(menu, "lightImage");
            WaitFor<Light>();
            Back();
            Tap(menu, "Light");
            WaitFor<Light>();
            Back();
            // Its comment says the movement image does nothing; the Movement button is tried with
            // the desk service.
            TapImage(menu, "movementImage");
            Assert.Same(menu, CurrentPage);

            TapImage(menu, "configurationImage");
            WaitFor<Config>();
            Back();
            Tap(menu, "Configuration");
            var config = WaitFor<Config>();
            TapImage(config, "tempConfig");
            WaitFor<ConfigurationManager>();
            Back();
            // The Config buttons' texts hold a line break, so the tap must match the text with it.
            Tap(config, "Temperature\nThreshold");
            WaitFor<ConfigurationManager>();
            Back();
            TapImage(config, "passwordConfig");
            WaitFor<ChangePassword>();
            Back();
            Tap(config, "Password\nChange");
            WaitFor<ChangePassword>();
        }

        [Fact]
        public void ConfigurationManagerStoresValidThresholdsOnly()
        {
            StartSignedIn();
            Tap(CurrentPage, "Configuration");
            Tap(WaitFor<Config>(), "Temperature\nThreshold");
            var page = WaitFor<ConfigurationManager>();
            var message = page.FindByName<Label>("configLabel");
            // StartSignedIn sets no thresholds, yet the page fills the entries with 20 and 30.
            Assert.Equal("20", page.FindByName<Entry>("lowestThreshold").Text);
            Assert.Equal("30", page.FindByName<Entry>("highestThreshold").Text);

            // Equal bounds of 18 and 18 are accepted; only a lowest above the highest is refused,
            // as 25 against 19 shows next.
            Type(page, "lowestThreshold", "18");
            Type(page, "highestThreshold", "18");
            Tap(page, "Save");
            Assert.Equal("Lowest & Highest Threshold set successfully!!!", message.Text);

            Type(page, "lowestThreshold", "25");
            Type(page, "highestThreshold", "19");
            Tap(page, "Save");
            Assert.Equal("Lowest Threshold can't be greater than Highest Threshold!!!", message.Text);

            // A non-number in an entry gives the invalid-data message instead of the ordering
            // check.
            Type(page, "lowestThreshold", "warm");
            Tap(page, "Save");
            Assert.Equal("Plese Put Valid Data!!!", message.Text);

            // After Reset, Save is refused with that same message.
            Tap(page, "Reset");
            Tap(page, "Save");
            Assert.Equal("Plese Put Valid Data!!!", message.Text);

            // After Restart the thresholds are still 18 and 18. So the accepted Save was stored,
            // and the refused saves after it changed nothing.
            Restart();
            Assert.Equal(18, ThresholdValue.LowestThreshold);
            Assert.Equal(18, ThresholdValue.HighestThreshold);
        }

        [Fact]
        public void HeaderAndFooterLoadInsideTheRunningApp()
        {
            Install();
            Start();

            // Header and footer are built after Start, since the test compares their image styles
            // with entries in Application.Current.Resources.
            var header = new CommonHeader();
            var footer = new CommonFooter();

            Assert.Collection(All<Image>(header),
                image => Assert.Same(Application.Current.Resources["EraLogo"], image.Style),
                image => Assert.Same(Application.Current.Resources["IotLogo"], image.Style));
            Assert.Contains(All<Label>(footer), label => label.Text.StartsWith("©2018"));
        }
    }
}
