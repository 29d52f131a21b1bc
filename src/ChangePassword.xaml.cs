/*
 * Runs a password change page: the update handler shows a busy overlay, then checks the session
 * and the three password fields in order. Only when all checks pass does it post the user code
 * with the old and new passwords to the server. A reply taken as success clears the label and logs
 * out through LogoutForPassChange. Any other reply, or a caught exception, is shown in the status
 * label. The reset handler clears the fields and the label.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using eOffice.Helper;
using Newtonsoft.Json;
using eOffice.Model;

namespace eOffice
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassword : ContentPage
    {
        public ChangePassword()
        {
            InitializeComponent();

        }
        /// <summary>
        /// Checks stop at the first failure, so only one message is shown at a time; a zero
        /// SessionId sends the user to the login form before any field is checked.
        /// </summary>
        async void Update_Button_Clicked(object sender, EventArgs e)
        {
            this.relativeContainer.IsVisible = true;
            this.RunningIndicator.IsRunning = true;
            if (ThresholdValue.SessionId == 0)
            {
                await Navigation.PushAsync(new LoginForm());
            }
            else if (string.IsNullOrEmpty(this.OldPass.Text))
            {
                this.ChangePassLabel.Text = "Please put old password correctly";
            }
            else if (string.IsNullOrEmpty(this.NewPass.Text))
            {
                this.ChangePassLabel.Text = "Please put new password and confirm it correctly";
            }
            else if (this.NewPass.Text != this.ConfrimPass.Text)
            {
                // Only the confirmation box is cleared, so the user retypes it while the old and
                // new passwords keep their text.
                this.ConfrimPass.Text = "";
                this.ChangePassLabel.Text = "Please confirm password correctly";
            }
            else
            {
                try
                {

                    CallApi myapi = new CallApi("http://203.0.113.10:7778/api/", "APIKey", "YOUR_API_KEY");
                    var response = await myapi.Client.PostAsJsonAsync("ChangePassword", new
                    {
                        UserCode = ThresholdValue.UserId,
                        CurrentPassword = this.OldPass.Text,
                        NewPassword = this.NewPass.Text
                    });
                    string result = response.Content.ReadAsStringAsync().Result;
                    ReturnObj jdata = JsonConvert.DeserializeObject<ReturnObj>(result);
                    // Success needs both IsSearchMsg set and ApiData reading 702; any other reply
                    // shows ApiData as the message.
                    if (jdata.IsSearchMsg && jdata.ApiData.ToString() == "702")
                    {
                        this.ChangePassLabel.Text = "";
                        await LogoutForPassChange();
                    }
                    else
                    {
                        this.ChangePassLabel.Text = jdata.ApiData.ToString();
                    }

                }
                catch (Exception ex)
                {
                    this.ChangePassLabel.Text = ex.Message;
                }
            }
            // Reached after every branch, including the login redirect and caught exceptions, to
            // hide the overlay shown at the start.
            this.relativeContainer.IsVisible = false;
            this.RunningIndicator.IsRunning = false;

        }
        void BtnReset_Clicked(object sender, EventArgs e)
        {

            this.OldPass.Text = "";
            this.NewPass.Text = "";
            this.ConfrimPass.Text = "";
            this.ChangePassLabel.Text = "";

        }
        async Task LogoutForPassChange()
        {

            // If logout is not confirmed, the session id stays set and the page stays open.
            var sentLogout = await MainPage.LogoutConfirmation(ThresholdValue.SessionId);
            if (sentLogout)
            {
                ThresholdValue.SessionId = 0;                        // zero for no login
                App.SetThreshold();

                await Navigation.PushAsync(new LoginForm());
            }
        }
    }
}
