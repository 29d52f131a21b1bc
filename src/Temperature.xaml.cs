/*
 * Shows the latest temperature reading and its time from the shared ThresholdValue cache, and lets
 * the user switch an air conditioner on or off. Two static helpers wrap the HTTP calls:
 * GetTemperature turns any failure into an empty CommonModel, and SetAcStatus reports the result
 * of a PUT as a bool. The constructor fills the labels from the cache and schedules a refresh that
 * writes fresh values back into ThresholdValue and persists them. A reading older than one hour is
 * shown as the device being off, with the button disabled.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using eOffice.Helper;
using eOffice.Model;
using Newtonsoft.Json;

namespace eOffice
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Temperature : ContentPage
    {
        public interface IBaseUrl
        {
            string Get();
        }

        /// <summary>
        /// A non-success status, a body with IsSearchMsg set, or any exception all yield a new
        /// CommonModel with default fields. Callers detect failure by its default
        /// temperatureCurrentTime, not by catching.
        /// </summary>
        public static async Task<CommonModel> GetTemperature()
        {
            try
            {
                CallApi callApi = new CallApi();
                HttpResponseMessage response = await callApi.Client.GetAsync("temperature/templightac");

                if (!response.IsSuccessStatusCode)
                {
                    return new CommonModel();
                }

                var result = response.Content.ReadAsStringAsync().Result;
                var returnObj = JsonConvert.DeserializeObject<ReturnObj>(result);

                if (returnObj.IsSearchMsg)
                {
                    return new CommonModel();
                }

                // The typed result comes only from the ApiData part of the reply, converted with
                // ToObject.
                return returnObj.ApiData.ToObject<CommonModel>();

            }
            catch (Exception)
            {
                return new CommonModel();
            }
         
        }

        /// <summary>
        /// Returns true only when the PUT succeeds and the body lacks IsSearchMsg; exceptions
        /// become false. The id goes in both route and body: id 1 with "off" sends updateacinfo/1
        /// with {"id":1,"acStatus":"off"}.
        /// </summary>
        public static async Task<bool> SetAcStatus(int id, string acStatus)
        {
            try
            {
                CallApi callApi = new CallApi();
                HttpResponseMessage response = await callApi.Client.PutAsJsonAsync("updateacinfo/" + id, new { id, acStatus });
                if (!response.IsSuccessStatusCode)
                {
                    return false;
                }


                var result = response.Content.ReadAsStringAsync().Result;
                var returnObj = JsonConvert.DeserializeObject<ReturnObj>(result);

                if (returnObj.IsSearchMsg)
                {
                    return false;
                }

                return true;

            }
            catch (Exception)
            {
                return false;
            }
        }

        public Temperature()
        {
            InitializeComponent();
            lblTemperature.Text = ThresholdValue.CurrTemperature;
            // The format gives a 12-hour clock with an AM/PM designator.
            lblDate.Text = ThresholdValue.TempDate.ToString("dd MMM yyyy hh:mm tt");
            lblTemperature.HorizontalTextAlignment = TextAlignment.Center;
            lblTemperature.VerticalTextAlignment = TextAlignment.Center;
            lblDate.HorizontalTextAlignment = TextAlignment.Center;
            lblDate.VerticalTextAlignment = TextAlignment.Center;
            try
            {
                // Staleness test: with the time now 14:30, one hour back is 13:30, so a reading
                // taken at 13:15 is older and the button is disabled.
                if (DateTime.Now.AddHours(-1) > ThresholdValue.TempDate)
                {
                    btnSixthGym.IsEnabled = false;
                    btnSixthGym.Text = "Device is off";
                }
                else
                {
                    btnSixthGym.IsEnabled = true;
                    btnSixthGym.Text = ThresholdValue.AcStatus == true ? "Turn off AC" : "Turn on AC";
                }
                TemperatureSixthFloor();
                BtnSixthFloor.BackgroundColor = Color.FromHex("1565C0");

                if (ThresholdValue.StateLoader == 1)
                {
                    ThresholdValue.StateLoader = 0;
                }
            }
            catch { }
        }

        private void Sixth_Temp_Btn_Clicked(object sender, EventArgs e)
        {


        }

        private  void TemperatureSixthFloor()
        {
            // Because the callback returns false, the timer fires only once, 20 seconds after the
            // page is built. The fetch runs on a worker task, and the labels and button are
            // updated inside BeginInvokeOnMainThread.
            Device.StartTimer(TimeSpan.FromSeconds(20), () =>
            {
                Task.Factory.StartNew(async () =>
                {
                    var commonModel = await GetTemperature();

                    Device.BeginInvokeOnMainThread(() => {
                        // A failed fetch gives an empty model with no reading time; the cached
                        // reading, its time and the AC state are kept as they are.
                        if (commonModel.temperatureCurrentTime == default(DateTime))
                        {
                            return;
                        }
                        // A null temperature keeps the cached text; otherwise the value gets a
                        // unit suffix, so 24.5 becomes "24.5°C".
                        ThresholdValue.CurrTemperature = commonModel.currentTemperature == null ? ThresholdValue.CurrTemperature : commonModel.currentTemperature + "°C";
                        ThresholdValue.TempDate = commonModel.temperatureCurrentTime;
                        ThresholdValue.LightState = commonModel.appStatus == "on" ? true : false;
                        // The light device counts as off when the reading is more than an hour
                        // old.
                        ThresholdValue.IsLightDeviceOn = DateTime.Now.AddHours(-1) > commonModel.temperatureCurrentTime ? false : true;
                        ThresholdValue.AcStatus = commonModel.acStatus == "on" ? true : false;
                        // All ThresholdValue fields are assigned before SetThreshold runs and
                        // before SavePropertiesAsync, which is started but not awaited.
                        App.SetThreshold();
                        Console.WriteLine(commonModel.temperatureCurrentTime);
                        lblDate.Text = ThresholdValue.TempDate.ToString("dd MMM yyyy hh:mm tt");
                        lblTemperature.Text = ThresholdValue.CurrTemperature;
                        if (DateTime.Now.AddHours(-1) > ThresholdValue.TempDate)
                        {
                            btnSixthGym.IsEnabled = false;
                            btnSixthGym.Text = "Device is off";
                        }
                        else
                        {
                            btnSixthGym.IsEnabled = true;
                            btnSixthGym.Text = ThresholdValue.AcStatus == true ? "Turn off AC" : "Turn on AC";
                        }
                        Application.Current.SavePropertiesAsync();
                    });
                    
                    return;
                    
                });

                return false;
            });
        }

        /// <summary>
        /// The state is re-fetched rather than read from the cache, so the toggle is based on the
        /// server's current acStatus. A failed fetch has a default time, which is older than an
        /// hour, so it shows "Device is off" without sending anything.
        /// </summary>
        private async void Btn_ACToggler(object sender, EventArgs e)
        {
            relativeContainer.IsVisible = true;
            RunningIndicator.IsRunning = true;
            var commonModel = await GetTemperature();
     
            if (DateTime.Now.AddHours(-1) > commonModel.temperatureCurrentTime)
            {
                btnSixthGym.IsEnabled = false;
                btnSixthGym.Text = "Device is off";
            }
            else
            {
                // The id is fixed at 1. A fetched "on" sends "off"; any other value, including
                // null, sends "on".
                bool isTurnOn =  await SetAcStatus(1, commonModel.acStatus == "on" ? "off" : "on");
                if (isTurnOn)
                {
                    ThresholdValue.CurrTemperature = commonModel.currentTemperature == null ? ThresholdValue.CurrTemperature : commonModel.currentTemperature + "°C";
                    ThresholdValue.TempDate = commonModel.temperatureCurrentTime;
                    // AcStatus stores the new state: true when the fetched status was not "on".
                    ThresholdValue.AcStatus = commonModel.acStatus != "on" ? true : false;
                    ThresholdValue.LightState = commonModel.appStatus == "on" ? true : false;
                    App.SetThreshold();

                    // The label offers the opposite of the new state, so an AC that was on now
                    // reads "Turn On AC".
                    btnSixthGym.Text = commonModel.acStatus == "on" ? "Turn On AC" : "Turn Off AC";
                }
                else
                {
                    // A failed PUT is shown the same way as a stale reading.
                    btnSixthGym.IsEnabled = false;
                    btnSixthGym.Text = "Device is off";
                }
                
            }

            // Both helpers catch their own exceptions, so the overlay and spinner are hidden after
            // either branch.
            relativeContainer.IsVisible = false;
            RunningIndicator.IsRunning = false;

        }

        private void Fourth_Temp_Btn_Clicked(object sender, EventArgs e)
        {

        }

        private void Nineth_Temp_Btn_Clicked(object sender, EventArgs e)
        {

        }
    }
}
