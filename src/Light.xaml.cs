/*
 * Shows a light control page whose image and button start from the light state held in
 * ThresholdValue. Tapping the image calls the API for the combined temperature, light and AC
 * state. If the reading is more than an hour old, the page shows the device as off. Otherwise it
 * sends the opposite app status back, updates the image, the button text and the ThresholdValue
 * fields, and calls App.SetThreshold. A busy overlay stays up until the handler ends.
 */
using System;
using Xamarin.Forms;
using eOffice.Model;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Net.Http;
using eOffice.Helper;

namespace eOffice
{
	public partial class Light : ContentPage
	{
		/// <summary>
		/// Builds the initial view only from ThresholdValue fields, without calling the API.
		/// </summary>
		public Light ()
		{
			InitializeComponent ();
            var gesture = new TapGestureRecognizer();
            //here I register the Light_OnClicked function to be triggered when image is tapped
            gesture.Tapped += async (sender, e) =>
            {
                Light_OnClicked(sender, e);
            };
            LightToggler.GestureRecognizers.Add(gesture);

            if (ThresholdValue.IsLightDeviceOn == false)
            {
                LightToggler.Source = "lightoff.png";
                LightToggler.IsVisible = true;

                btnLight.IsEnabled = false;
                btnLight.Text = "Device is off";
            }
            else
            {
                // The image shows the current state, while the button text names the action a tap
                // will take.
                LightToggler.Source = ThresholdValue.LightState == true ? "lighton.png" : "lightoff.png";
                LightToggler.IsVisible = true;
                btnLight.Text = ThresholdValue.LightState == true ? "Turn Off Light" : "Turn On Light";
            }
            SixthFloor.BackgroundColor = Color.FromHex("1565C0");
        }

        private async void Light_OnClicked(object sender, EventArgs e)
        {
            relativeContainer.IsVisible = true;
            RunningIndicator.IsRunning = true;
            CommonModel obj = await GetLightState();
            // Treats a reading over an hour old as offline. For example, at 10:30 a time of 9:15
            // is earlier than 9:30, so the button is disabled.
            if (DateTime.Now.AddHours(-1) > obj.temperatureCurrentTime)
            {
                LightToggler.Source = "lightoff.png";
                LightToggler.IsVisible = true;

                btnLight.IsEnabled = false;
                btnLight.Text = "Device is off";
            }
            else
            {
                // Sends "off" when appStatus is "on" and "on" for any other value, including null.
                // The machine fields are passed back unchanged and appUpdatedAt is set to now.
                await SetLightState(obj.lightId, new { id = obj.lightId, machineStatus = obj.machineStatus, appStatus = obj.appStatus == "on" ? "off" : "on", appUpdatedAt = DateTime.Now, machineUpdatedAt = obj.machineUpdatedAt });

                // Uses the status from before the toggle, so "on" gives lightoff.png and "Turn On
                // Light".
                LightToggler.Source = obj.appStatus == "on" ? "lightoff.png" : "lighton.png";
                btnLight.Text = obj.appStatus == "on" ? "Turn On Light" : "Turn Off Light";

                // Keeps the cached temperature when none is returned; otherwise a value of 24
                // becomes "24°C".
                ThresholdValue.CurrTemperature = obj.currentTemperature == null ? ThresholdValue.CurrTemperature : obj.currentTemperature + "°C";
                ThresholdValue.TempDate = obj.temperatureCurrentTime;
                ThresholdValue.AcStatus = obj.acStatus == "on" ? true : false;
                ThresholdValue.LightState = obj.appStatus != "on" ? true : false;
                App.SetThreshold();
            }
            // Both branches reach this point, so the overlay always closes.
            relativeContainer.IsVisible = false;
            RunningIndicator.IsRunning = false;
        }

        /// <summary>
        /// Returns ApiData as a CommonModel only for a success status with IsSearchMsg false.
        /// Otherwise, including when an exception occurs, it returns an empty CommonModel.
        /// </summary>
        public static async Task<CommonModel> GetLightState()
        {
            try
            {
                CallApi api = new CallApi();
                HttpResponseMessage response = await api.Client.GetAsync($"temperature/templightac");
                if (response.IsSuccessStatusCode)
                {
                    var content = response.Content.ReadAsStringAsync().Result;
                    var returnObj = JsonConvert.DeserializeObject<ReturnObj>(content);
                    if (returnObj.IsSearchMsg == false)
                    {
                        return returnObj.ApiData.ToObject<CommonModel>();
                    }
                    return new CommonModel();
                }

                return new CommonModel();
            }
            catch (Exception)
            {
                return new CommonModel();
            }
        }

        /// <summary>
        /// PUTs the object to "Light/" followed by the id, and reports true only for a success
        /// status with IsSearchMsg false.
        /// </summary>
        public async Task<bool> SetLightState(int id, object obj)
        {
            try
            {
                CallApi api = new CallApi();
                HttpResponseMessage response = await api.Client.PutAsJsonAsync($"Light/" + id, obj);
                if (response.IsSuccessStatusCode)
                {
                    var content = response.Content.ReadAsStringAsync().Result;
                    var returnObj = JsonConvert.DeserializeObject<ReturnObj>(content);
                    if (returnObj.IsSearchMsg == false)
                    {
                        return true;
                    }
                    return false;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
