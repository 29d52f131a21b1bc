/*
 * Login page: clicking login shows a busy overlay and either goes straight to MainPage when a
 * session id is already stored or posts the trimmed credentials to the Auth endpoint.
 * GetAuthorizationInfo reports the outcome as a string, where "ok" means it has stored the session
 * id and user id in ThresholdValue and called App.SetThreshold. Any other string is shown in
 * LoginLabel. GetLocalIpAddress supplies the source IP sent with the request.
 */
using eOffice.Helper;
using eOffice.Model;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace eOffice
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginForm : ContentPage
    {
        public LoginForm()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
        }
        private void BtnReset_Clicked(object sender, EventArgs e)
        {
            UserId.Text = "";
            Password.Text = "";
            LoginLabel.Text = "";
        }
        private async void BtnLogForm_Clicked(object sender, EventArgs e)
        {
            try
            {
                relativeContainer.IsVisible = true;
                RunningIndicator.IsRunning = true;
                // A nonzero SessionId, as a successful GetAuthorizationInfo leaves it, skips the
                // network call entirely.
                if (ThresholdValue.SessionId != 0)
                { 
                    relativeContainer.IsVisible = false;
                    RunningIndicator.IsRunning = false;
                    await Navigation.PushAsync(new MainPage());
                    return;
                }
                // Trim throws if either field's Text is null; the catch below turns that into the
                // input message.
                string retData = await GetAuthorizationInfo(Password.Text.Trim(), UserId.Text.Trim());
                if (retData == "ok")
                {
                    relativeContainer.IsVisible = false;
                    RunningIndicator.IsRunning = false;
                    await Navigation.PushAsync(new MainPage());
                }
                else
                    LoginLabel.Text = retData;
            }
            catch
            {
                LoginLabel.Text = "Please provide valid input!";
            }
            // Reached on every path except the early return, so the overlay is cleared after
            // failures and exceptions too.
            relativeContainer.IsVisible = false;
            RunningIndicator.IsRunning = false;
        }
        public static async Task<string> GetAuthorizationInfo(string password, string userId)
        {
            try
            {
                var callApi = new CallApi("http://203.0.113.11:7778/api/", "APIKey", "UMSApi_Version_1.0");
                var request = new
                {
                    proUserName = userId.ToLower(),
                    proPassword = password ?? "",
                    SysId = "008",
                    SourceIP=GetLocalIpAddress()??""
                };
                HttpResponseMessage response = await callApi.Client.PostAsJsonAsync("Auth", request);

                if (!response.IsSuccessStatusCode)
                    return "Request Level Error!!!";
                var data = response.Content.ReadAsStringAsync().Result;
                var retVal = JsonConvert.DeserializeObject<ReturnObj>(data);
                // Here ApiData holds a numeric code used as a key into LoginDictionary; an
                // unparsable or unknown code throws and ends as "Wrong Credential!!!".
                if (retVal.IsSearchMsg)
                    return LoginDict.LoginDictionary[Convert.ToInt16(retVal.ApiData)];
                else
                {
                    // ApiData is dynamic, so a missing or mistyped field throws at these casts and
                    // is caught below.
                    ThresholdValue.SessionId = (long)retVal.ApiData.SessionId;
                    ThresholdValue.UserId = (string)retVal.ApiData.UserId;
                    App.SetThreshold();
                    return "ok";
                }
            }
            catch
            {
                return "Wrong Credential!!!";
            }
        }
        public static string GetLocalIpAddress()
        {
            try
            {
                IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (IPAddress ip in host.AddressList)
                {
                    // Keeps only IPv4 addresses; if none is found, or the lookup throws, a fixed
                    // fallback address is returned.
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return ip.ToString();
                    }
                }
                return "10.11.201.60";
            }
            catch
            {
                return "10.11.201.60";
            }
        }
    }
}
