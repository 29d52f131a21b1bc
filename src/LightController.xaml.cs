/*
 * Shows a light's on/off state, read from a web API, as a switch and sends a PUT whenever the user
 * flips it. The constructor hides the switch and calls LightState, which fetches the light through
 * GetLightState, reveals the switch and sets its starting position. Switcher_Toggled fetches the
 * light again and passes its id and new state to SetLightState. The _sendToggles flag, shared by
 * LightState and Switcher_Toggled, keeps the page's own setting of the loaded state from being
 * sent back.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using eOffice.Model;
using eOffice.Helper;

namespace eOffice
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LightController : ContentPage
    {
        /// <summary>
        /// 0 means the next Toggled event comes from the page loading the state and must not be
        /// sent; 1 means toggles come from the user.
        /// </summary>
        private int _sendToggles = 0;
        public LightController()
        {
            InitializeComponent();
            Switcher.IsVisible = false;
            LightState();
        }

        public async void Switcher_Toggled(object sender, ToggledEventArgs e)
        {
            // When the loaded state is "on", setting IsToggled raises this handler once; that
            // first event only sets the flag and returns.
            if (_sendToggles == 0)
            {
                _sendToggles = 1;
                return;
            }
            // The light is fetched again for its id and machineStatus; the PUT sends the state the
            // switch was set to. A failed fetch returns an empty model with no light (id 0) to set.
            var light = await GetLightState();
            if (light.id == 0)
            {
                return;
            }
            #pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
            // The PUT is not awaited and its result is not read, so the switch keeps its new
            // position whatever the server answers.
            SetLightState(light.id, new { id = light.id, machineStatus = light.machineStatus, appStatus = e.Value ? "on" : "off", updateTime = DateTime.Now });
            #pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
        }
        public void LightState()
        {
            // Queued on the main thread after the constructor, so the page shows "Loading..." while
            // the request is in flight and the views are changed on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var light = await GetLightState();
                Switcher.IsVisible = true;
                lblLoading.IsVisible = false;
                if (light.appStatus == "on")
                {
                    Switcher.IsToggled = true;
                }
                else
                {
                    // The switch stays off here, so no Toggled event is raised and the flag is set
                    // directly; otherwise the user's first toggle would be dropped.
                    _sendToggles = 1;
                }
            });
        }

        /// <summary>
        /// A non-success status, a set IsSearchMsg or any exception each yield a new LightModel,
        /// which Switcher_Toggled treats as no light when its id is 0.
        /// </summary>
        public async Task<LightModel> GetLightState()
        {
            try
            {
                var callApi = new CallApi();
                var res = await callApi.Client.GetAsync("Light");
                if (!res.IsSuccessStatusCode)
                {
                    return new LightModel();
                }
                var content = res.Content.ReadAsStringAsync().Result;
                var returnObj = JsonConvert.DeserializeObject<ReturnObj>(content);
                if (returnObj.IsSearchMsg)
                {
                    return new LightModel();
                }
                return returnObj.ApiData.ToObject<LightModel>();
            }
            catch (Exception)
            {
                return new LightModel();
            }
        }
        /// <summary>
        /// Returns true only when the PUT succeeds and the reply's IsSearchMsg is false; for id 3
        /// the request goes to "Light/3" on CallApi's client.
        /// </summary>
        public static async Task<bool> SetLightState(int id, object obj)
        {
            try
            {
                var callApi = new CallApi();
                var res = await callApi.Client.PutAsJsonAsync("Light/" + id, obj);
                if (!res.IsSuccessStatusCode)
                {
                    return false;
                }
                var content = res.Content.ReadAsStringAsync().Result;
                var returnObj = JsonConvert.DeserializeObject<ReturnObj>(content);
                if (returnObj.IsSearchMsg)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
