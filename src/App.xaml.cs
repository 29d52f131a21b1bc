/*
 * Keeps the app's session and device state in the static Model.ThresholdValue fields and persists
 * it through Application.Properties. GetThresholdValue copies each stored key into those fields,
 * using defaults for missing keys; it runs on construction, start and resume. SetThreshold writes
 * every field back and saves; it runs on sleep and is public static. The constructor then opens
 * MainPage when a session id was restored, or LoginForm otherwise.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace eOffice
{
    public partial class App : Application
    {
        /// <summary>
        /// The desk service; Movement appends its query to it.
        /// </summary>
        public static string URL => Helper.CallApi.ServerAddress("http://203.0.113.10:7778/api");

        public App()
        {
            // The load runs before the page choice below, because that choice reads the restored
            // SessionId.
            GetThresholdValue();
            this.InitializeComponent();
            // When no SessionId key exists, the load keeps the field's current value, so a zero
            // there leads to LoginForm.
            if (Model.ThresholdValue.SessionId != 0)
            {
                Model.ThresholdValue.StateLoader = 1;
                MainPage = new NavigationPage(new MainPage());
            }
            else
                MainPage = new NavigationPage(new LoginForm());
        }

        protected override void OnStart()
        {
            GetThresholdValue();
        }

        protected override void OnSleep()
        {
            SetThreshold();
        }

        protected override void OnResume()
        {
            GetThresholdValue();
        }

        private void GetThresholdValue()
        {
            // Missing keys fall back to 20 and 30. A stored value is read through its string form,
            // so a non-numeric entry makes Convert.ToInt16 throw.
            Model.ThresholdValue.LowestThreshold = !Current.Properties.ContainsKey("lowestThreshold") ? 20 : Convert.ToInt16(Current.Properties["lowestThreshold"].ToString());
            Model.ThresholdValue.HighestThreshold = !Current.Properties.ContainsKey("highestThreshold") ? 30 : Convert.ToInt16(Current.Properties["highestThreshold"].ToString());
            Model.ThresholdValue.CurrTemperature = Current.Properties.ContainsKey("currTemperature") ? Current.Properties["currTemperature"].ToString() : "Loading";
            // SessionId and UserId keep their in-memory values when no key is stored. A null
            // UserId becomes an empty string.
            Model.ThresholdValue.SessionId = Current.Properties.ContainsKey("SessionId") ? Convert.ToInt64(Current.Properties["SessionId"].ToString()) : Model.ThresholdValue.SessionId;
            Model.ThresholdValue.UserId = !Current.Properties.ContainsKey("UserId") ? Model.ThresholdValue.UserId ?? "" : Current.Properties["UserId"].ToString();
            Model.ThresholdValue.LightState = Current.Properties.ContainsKey("lightState") ? Convert.ToBoolean(Current.Properties["lightState"]) : false;
            Model.ThresholdValue.IsLightDeviceOn = Current.Properties.ContainsKey("isLightDeviceOn") ? Convert.ToBoolean(Current.Properties["isLightDeviceOn"]): false;
            // Without a stored date, TempDate is set five days before now.
            Model.ThresholdValue.TempDate = Current.Properties.ContainsKey("tempDate") ? Convert.ToDateTime(Current.Properties["tempDate"]) : DateTime.Now.AddDays(-5);
            Model.ThresholdValue.AcStatus = Current.Properties.ContainsKey("acStatus") ? Convert.ToBoolean(Current.Properties["acStatus"]) : false;
        }

        public static void SetThreshold()
        {
            Current.Properties["lowestThreshold"] = Model.ThresholdValue.LowestThreshold;
            Current.Properties["highestThreshold"] = Model.ThresholdValue.HighestThreshold;
            Current.Properties["currTemperature"] = Model.ThresholdValue.CurrTemperature;
            Current.Properties["SessionId"] = Model.ThresholdValue.SessionId;
            Current.Properties["UserId"] = Model.ThresholdValue.UserId;
            Current.Properties["lightState"] = Model.ThresholdValue.LightState;
            Current.Properties["isLightDeviceOn"] = Model.ThresholdValue.IsLightDeviceOn;
            Current.Properties["tempDate"] = Model.ThresholdValue.TempDate;
            Current.Properties["acStatus"] = Model.ThresholdValue.AcStatus;
            // The save is started without being awaited, so the method returns before the data is
            // written.
            Current.SavePropertiesAsync();
        }
    }
}
